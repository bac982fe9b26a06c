/*
 * Stores a user record made of scalar fields, a role list packed into one string, and five related
 * collections. Each collection has an id list and an object list: while Immutable is set, the
 * getter asks _cache for the objects matching the ids, otherwise it returns the stored list. The
 * AddId and DeleteId methods edit an id list under a lock on that list. The locked getters take
 * the same lock, so id edits and cache reads on one list never interleave. ToMutable turns a
 * locked instance into an editable copy, converting custom properties, attributes and tags item by
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using System.ComponentModel.DataAnnotations;
using Repository.Domain.Model.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Repository.Domain.Model
{
    public class InnerUser : AbstractRepositoryRootObject {

        /// <summary>
        /// When true, every property setter throws and the collection getters read through _cache;
        /// it starts false.
        /// </summary>
        public Boolean Immutable;
        /// <summary>
        /// Cache the locked getters read from; it must be set before any of them runs, and
        /// ToMutable shares the same reference with the copy.
        /// </summary>
        public ICachedEntity _cache;

        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Ids resolved by the locked CustomProperties getter, and also its lock object. No
        /// constructor assigns it, so it must be set before AddId, DeleteId or the locked getter
        /// run, because lock on a null reference throws ArgumentNullException.
        /// </summary>
        public IList<Guid> CustomPropertiesIds;
        public List<CustomPropertyValue> _customProperties;
        public string _userId;
        public string _userDirectory;
        public string _userDirectoryConnectorName;
        public string _name;
        /// <summary>
        /// Roles packed into one string with the ":,:" separator; it is private and reached through
        /// RolesString and Roles.
        /// </summary>
        private string _roles;
        /// <summary>
        /// Same role as CustomPropertiesIds, for Attributes: it is the lookup key list and the lock
        /// object, and it must be assigned before use.
        /// </summary>
        public IList<Guid> AttributesIds;
        public List<UserAttribute> _attributes;
        public bool _inactive;
        public bool _removedExternally;
        public bool _blacklisted;
        public bool _deleteProhibited;
        /// <summary>
        /// Lookup key list and lock object for Tags; like the other id lists it starts null.
        /// </summary>
        public IList<Guid> TagsIds;
        public List<Tag> _tags;
        public List<OdagServiceSettings> _OdagServiceSettingss;
        public IList<Guid> OdagServiceSettingssIds;
        public List<SystemNotification> _SystemNotifications;
        public IList<Guid> SystemNotificationsIds;

        public override Guid ID {
            get{
                return _id;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","id");

                _id = value;
            }
        }

        public override DateTime CreatedDate {
            get{
                return _createdDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","createdDate");

                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate {
            get{
                return _modifiedDate;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","modifiedDate");

                _modifiedDate = value;
            }
        }

        public override string ModifiedByUserName {
            get{
                return _modifiedByUserName;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","modifiedByUserName");

                _modifiedByUserName = value;
            }
        }

        /// <summary>
        /// Adds the id only if absent, so the list holds each id at most once. Locking the list
        /// itself serializes this with DeleteId and with the locked CustomProperties getter.
        /// </summary>
        public void CustomPropertiesIdsAddId(Guid id){
            lock(CustomPropertiesIds)
            {
                if(!CustomPropertiesIds.Contains(id))
                {
                    CustomPropertiesIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Runs Contains and then Remove under the same lock. An absent id is a no-op, and because
        /// AddId never duplicates, one Remove clears the id.
        /// </summary>
        public void CustomPropertiesIdsDeleteId(Guid id){
            lock(CustomPropertiesIds)
            {
                if(CustomPropertiesIds.Contains(id))
                {
                    CustomPropertiesIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Locked instances call _cache.Get over the current ids while holding the id-list lock, so
        /// no id is added or removed mid-lookup. Unlocked instances return the stored list, which
        /// the constructor creates empty.
        /// </summary>
        public virtual List<CustomPropertyValue> CustomProperties {
            get
            {
                if(Immutable)
                {
                    lock(CustomPropertiesIds){
                        return _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
                    }
                }
                else
                {
                    return _customProperties;
                }
            }
            set{
                if (Immutable)
                    throw InMemorySetException("User","customProperties");

                _customProperties = value;
            }
        }

        public virtual string UserId {
            get{
                return _userId;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","userId");

                _userId = value;
            }
        }

        public virtual string UserDirectory {
            get{
                return _userDirectory;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","userDirectory");

                _userDirectory = value;
            }
        }

        public virtual string UserDirectoryConnectorName {
            get{
                return _userDirectoryConnectorName;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","userDirectoryConnectorName");

                _userDirectoryConnectorName = value;
            }
        }

        public virtual string Name {
            get{
                return _name;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","name");

                _name = value;
            }
        }

        /// <summary>
        /// Raw packed form of Roles; its setter holds the Immutable guard for roles, since the
        /// Roles setter writes through it.
        /// </summary>
        public string RolesString {
            get{
                return _roles;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","roles");

                _roles = value;
            }
        }

        /// <summary>
        /// The getter splits RolesString on ":,:" and drops empty entries, and the setter joins
        /// with the same separator. Setting {"admin", "", "dev"} stores "admin:,::,:dev", and
        /// reading gives {"admin", "dev"}. A role name that contains ":,:" comes back as two roles.
        /// A null RolesString makes the getter throw.
        /// </summary>
        public virtual string[] Roles {
            get{
                return RolesString.Split(new string[]{ ":,:" }, StringSplitOptions.RemoveEmptyEntries).ToArray();
            }set{
                RolesString = String.Join(":,:", value);
            }
        }

        /// <summary>
        /// Same rule as CustomPropertiesIdsAddId: the id is added once, under a lock on
        /// AttributesIds.
        /// </summary>
        public void AttributesIdsAddId(Guid id){
            lock(AttributesIds)
            {
                if(!AttributesIds.Contains(id))
                {
                    AttributesIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Removes the id under the AttributesIds lock; an absent id is a no-op.
        /// </summary>
        public void AttributesIdsDeleteId(Guid id){
            lock(AttributesIds)
            {
                if(AttributesIds.Contains(id))
                {
                    AttributesIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Locked instances return the cached attributes for AttributesIds, read under that list's
        /// lock; unlocked ones return _attributes.
        /// </summary>
        public virtual List<UserAttribute> Attributes {
            get
            {
                if(Immutable)
                {
                    lock(AttributesIds){
                        return _cache.Get<UserAttribute>(AttributesIds);
                    }
                }
                else
                {
                    return _attributes;
                }
            }
            set{
                if (Immutable)
                    throw InMemorySetException("User","attributes");

                _attributes = value;
            }
        }

        public virtual bool Inactive {
            get{
                return _inactive;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","inactive");

                _inactive = value;
            }
        }

        public virtual bool RemovedExternally {
            get{
                return _removedExternally;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","removedExternally");

                _removedExternally = value;
            }
        }

        public virtual bool Blacklisted {
            get{
                return _blacklisted;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","blacklisted");

                _blacklisted = value;
            }
        }

        public virtual bool DeleteProhibited {
            get{
                return _deleteProhibited;
            }set{
                if (Immutable)
                    throw InMemorySetException("User","deleteProhibited");

                _deleteProhibited = value;
            }
        }

        /// <summary>
        /// Adds the id to TagsIds at most once, under the lock the locked Tags getter also takes.
        /// </summary>
        public void TagsIdsAddId(Guid id){
            lock(TagsIds)
            {
                if(!TagsIds.Contains(id))
                {
                    TagsIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Removes the id from TagsIds under the same lock; an absent id is a no-op.
        /// </summary>
        public void TagsIdsDeleteId(Guid id){
            lock(TagsIds)
            {
                if(TagsIds.Contains(id))
                {
                    TagsIds.Remove(id);
                }
            }
        }

        public virtual List<Tag> Tags {
            get
            {
                if(Immutable)
                {
                    lock(TagsIds){
                        return _cache.Get<Tag>(TagsIds);
                    }
                }
                else
                {
                    return _tags;
                }
            }
            set{
                if (Immutable)
                    throw InMemorySetException("User","tags");

                _tags = value;
            }
        }

        /// <summary>
        /// Locked instances return the cached settings for OdagServiceSettingssIds under its lock;
        /// unlocked ones return the stored list, which the constructor leaves null.
        /// </summary>
        public virtual List<OdagServiceSettings> OdagServiceSettingss {
            get
            {
                if(Immutable)
                {
                    lock(OdagServiceSettingssIds){
                        return _cache.Get<OdagServiceSettings>(OdagServiceSettingssIds);
                    }
                }
                else
                {
                    return _OdagServiceSettingss;
                }
            }
            set{
                if (Immutable)
                    throw InMemorySetException("User","OdagServiceSettingss");

                _OdagServiceSettingss = value;
            }
        }

        /// <summary>
        /// Adds the id once, under a lock on OdagServiceSettingssIds, which must already be
        /// assigned.
        /// </summary>
        public void OdagServiceSettingssIdsAddId(Guid id){
            lock(OdagServiceSettingssIds)
            {
                if(!OdagServiceSettingssIds.Contains(id))
                {
                    OdagServiceSettingssIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Removes the id from OdagServiceSettingssIds under its lock; an absent id is a no-op.
        /// </summary>
        public void OdagServiceSettingssIdsDeleteId(Guid id){
            lock(OdagServiceSettingssIds)
            {
                if(OdagServiceSettingssIds.Contains(id))
                {
                    OdagServiceSettingssIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Locked instances return the cached notifications for SystemNotificationsIds under its
        /// lock; unlocked ones return the stored list, which the constructor leaves null.
        /// </summary>
        public virtual List<SystemNotification> SystemNotifications {
            get
            {
                if(Immutable)
                {
                    lock(SystemNotificationsIds){
                        return _cache.Get<SystemNotification>(SystemNotificationsIds);
                    }
                }
                else
                {
                    return _SystemNotifications;
                }
            }
            set{
                if (Immutable)
                    throw InMemorySetException("User","SystemNotifications");

                _SystemNotifications = value;
            }
        }

        /// <summary>
        /// Adds the id once, under a lock on SystemNotificationsIds, which must already be
        /// assigned.
        /// </summary>
        public void SystemNotificationsIdsAddId(Guid id){
            lock(SystemNotificationsIds)
            {
                if(!SystemNotificationsIds.Contains(id))
                {
                    SystemNotificationsIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Removes the id from SystemNotificationsIds under its lock; an absent id is a no-op.
        /// </summary>
        public void SystemNotificationsIdsDeleteId(Guid id){
            lock(SystemNotificationsIds)
            {
                if(SystemNotificationsIds.Contains(id))
                {
                    SystemNotificationsIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Creates empty lists for custom properties, attributes and tags, and sets roles to the
        /// empty string, since joining an empty array gives "". The OdagServiceSettingss and
        /// SystemNotifications lists and all five id lists are left null.
        /// </summary>
        public InnerUser(){
            _id = Guid.Empty;
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _customProperties = new List<CustomPropertyValue>();
            _userId = "";
            _userDirectory = "";
            _userDirectoryConnectorName = "";
            _name = "";
            _roles = String.Join(":,:", new string[]{  });
            _attributes = new List<UserAttribute>();
            _inactive = false;
            _removedExternally = false;
            _blacklisted = false;
            _deleteProhibited = false;
            _tags = new List<Tag>();
        }

        /// <summary>
        /// Returns this when already unlocked, otherwise builds a new unlocked instance.
        /// </summary>
        public InnerUser ToMutable(){
            if(!Immutable)
                return this;

            // Setters run on a fresh unlocked instance, so none throw. Roles passes through the
            // split-and-join round trip, so empty entries vanish: "a:,::,:b" becomes "a:,:b".
            // OdagServiceSettingss and SystemNotifications receive the cache results as they are,
            // without per-item ToMutable. The id lists are not copied.
            var instance = new InnerUser(){
                _cache = _cache,
                ID = ID,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ModifiedByUserName = ModifiedByUserName,
                UserId = UserId,
                UserDirectory = UserDirectory,
                UserDirectoryConnectorName = UserDirectoryConnectorName,
                Name = Name,
                Roles = Roles,
                Inactive = Inactive,
                RemovedExternally = RemovedExternally,
                Blacklisted = Blacklisted,
                DeleteProhibited = DeleteProhibited,
                OdagServiceSettingss = OdagServiceSettingss,
                SystemNotifications = SystemNotifications,
                Privileges = Privileges,
                Immutable = false
            };

            // The copy's CustomProperties getter returns its own constructor-made list, so the
            // mutable items land there; reading CustomProperties on this locked instance needs
            // CustomPropertiesIds and _cache set.
            foreach(CustomPropertyValue item in CustomProperties) {
                instance.CustomProperties.Add(item.ToMutable());
            }

            // Attributes and Tags follow the same pattern: each cached item is copied with
            // ToMutable into the new instance's empty list.
            foreach(UserAttribute item in Attributes) {
                instance.Attributes.Add(item.ToMutable());
            }

            foreach(Tag item in Tags) {
                instance.Tags.Add(item.ToMutable());
            }

            return instance;
        }

        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName) {
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a new empty list on each call; no related entities are reported.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
			return new List<Tuple<Type, Guid>>();
        }



    }



}
