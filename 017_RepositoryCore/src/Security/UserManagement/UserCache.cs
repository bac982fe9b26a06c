/*
 * Holds flattened snapshots of users in MemoryCache.Default, keyed by "directory:userId", each
 * with a ten-minute sliding expiration. Put turns a User into a CachedUser and stores it. The Get
 * overloads only read and return null on a miss, so loading is left to callers. A change-monitor
 * handler keeps entries current: a change to a cached user, or to a custom property value or
 * definition that a cached user holds, reloads those users and puts them again, and a deleted user
 * is removed. Each store, removal or expiry stamps ModifiedDate, which CacheInfo reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Repository.Notification;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Security.UserManagement
{
    /// <summary>
    /// An immutable copy of one custom property value. It keeps the name and ID of the definition
    /// instead of the definition object.
    /// </summary>
    public class CachedCustomProperty
    {
        public CachedCustomProperty(Guid id, string value, CustomPropertyDefinition definition)
        {
            ID = id;
            Value = value;
            DefinitionName = definition.Name;
            DefinitionID = definition.ID;
        }

        public Guid ID { get; private set; }
        public string Value { get; private set; }
        public string DefinitionName { get; private set; }
        public Guid DefinitionID { get; private set; }
    }

    /// <summary>
    /// A plain snapshot of a User held in the cache, with attributes stored as (type, value)
    /// tuples.
    /// </summary>
    public class CachedUser
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string UserId { get; set; }
        public string UserDirectory { get; set; }
        public string UserDirectoryConnectorName { get; set; }
        public string [] Roles { get; set; }
        public bool Inactive { get; set; }
        public Tuple<string, string> [] Attributes { get; set; }
        public CachedCustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Null Attributes or CustomProperties stay null. Each custom property gets a new
        /// definition that carries only its name, so DefinitionID is not copied back.
        /// </summary>
        public User ToUser()
        {
            User user = new User
            {
                Name = Name,
                UserId = UserId,
                UserDirectory = UserDirectory,
                UserDirectoryConnectorName = UserDirectoryConnectorName,
                Roles = Roles,
                Inactive = Inactive,
                Attributes = Attributes?.Select(f => new UserAttribute() { AttributeType = f.Item1, AttributeValue = f.Item2 }).ToList(),
                CustomProperties = CustomProperties?.Select(f => new CustomPropertyValue() {
                    ID = f.ID,
                    Value = f.Value,
                    Definition = new CustomPropertyDefinition() {
                        Name = f.DefinitionName
                    }
                }).ToList()

            };
            user.ID = ID;
            return user;
        }
    }

    internal sealed class UserCache: ICacheApi, IUserCache, IDisposable
    {
        /// <summary>
        /// Sliding expiration means an entry lives ten minutes past its last read or write.
        /// </summary>
        private static readonly TimeSpan _cacheExpiration = new TimeSpan(0, 10, 0);
        private readonly ISecurityWorkScope _workScope;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly MemoryCache _cache;
        /// <summary>
        /// The time of the last cache change. It is read and written only through ModifiedDate, so
        /// the lock guards it.
        /// </summary>
        private DateTime _modifiedDate;
        private readonly ReaderWriterLockSlim _modifiedDateLock = new ReaderWriterLockSlim();

        public UserCache(IChangeMonitor changeMonitor, ISecurityWorkScope workScope, IDateTimeProvider dateTimeProvider)
        {
            _workScope = workScope;
            _dateTimeProvider = dateTimeProvider;
            // This is the shared default cache, so Dispose leaves it open for every other user
            // of MemoryCache.Default.
            _cache = MemoryCache.Default;

            // Changes to these three entity types are the ones registered to reach
            // ChangeMonitorOnEntityChanged.
            changeMonitor.RegisterEntityChangedEventHandler(
                new[] { typeof(User), typeof(CustomPropertyValue), typeof(CustomPropertyDefinition) }, ChangeMonitorOnEntityChanged);
        }

        private DateTime ModifiedDate
        {
            get
            {
                return _modifiedDateLock.Read(() => _modifiedDate);
            }
            set
            {
                _modifiedDateLock.Write(() => _modifiedDate = value);
            }
        }

        private void ChangeMonitorOnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            if (e.ChangeInfo.EntityType == typeof(User))
            {
                // Scans the whole cache for the entry whose CachedUser ID matches. Users that are
                // not cached are ignored, so a change never brings a new user into the cache.
                string keyToRemove = _cache.Where(x => x.Value is CachedUser && ((CachedUser)x.Value).ID == e.ChangeInfo.EntityID).Select(x => x.Key).FirstOrDefault();
                if (keyToRemove == null)
                {
                    return;
                }
                if (e.ChangeInfo.ChangeType == ChangeType.Delete)
                {
                    Remove(keyToRemove);
                }
                else
                {
                    // Any change other than a delete re-reads the user from the repository and
                    // overwrites the entry through Put. This also restarts its expiry and stamps
                    // ModifiedDate.
                    _workScope.WorkDisabled<IModelRepository<User>>(repo => Put(repo.Get(e.ChangeInfo.EntityID)));
                }
            }
            else if (e.ChangeInfo.EntityType == typeof(CustomPropertyValue))
            {
                // A newly added property value cannot yet be held by any cached user, so there is
                // nothing to refresh.
                if (e.ChangeInfo.ChangeType == ChangeType.Add)
                {
                    return;
                }
                // Collects the IDs of every cached user holding this property value, then reloads
                // them all with one GetAllByMany call and puts each one again.
                var users = _cache.Where(x => x.Value is CachedUser && ((CachedUser)x.Value).CustomProperties.Any(cp => cp.ID == e.ChangeInfo.EntityID)).Select(x => ((CachedUser)x.Value).ID).ToList();
                if (users.Any())
                {
                    _workScope.WorkDisabled<IModelRepository<User>>(repo => repo.GetAllByMany(user => user.ID, users).ToList().ForEach(u => Put(u)));
                }
            }
            else if (e.ChangeInfo.EntityType == typeof(CustomPropertyDefinition))
            {
                if (e.ChangeInfo.ChangeType == ChangeType.Add)
                {
                    return;
                }
                // Works like the value case but matches on DefinitionID, so a changed definition,
                // such as a new name, reaches each cached user that has a value of it.
                var users = _cache.Where(x => x.Value is CachedUser && ((CachedUser)x.Value).CustomProperties.Any(cp => cp.DefinitionID == e.ChangeInfo.EntityID)).Select(x => ((CachedUser)x.Value).ID).ToList();
                if (users.Any())
                {
                    _workScope.WorkDisabled<IModelRepository<User>>(repo => repo.GetAllByMany(user => user.ID, users).ToList().ForEach(u => Put(u)));
                }
            }
        }

        public CachedUser Get(string userDirectory, string userId)
        {
            // The key format must match Put. For example, directory "INTERNAL" and id "sa" give
            // "INTERNAL:sa".
            var key = userDirectory + ":" + userId;
            return (CachedUser)_cache.Get(key);
        }

        public CachedUser Get(User user)
        {
            var key = user.UserDirectory + ":" + user.UserId;
            return (CachedUser)_cache.Get(key);
        }

        public CachedUser Put(User user)
        {
            var key = user.UserDirectory + ":" + user.UserId;
            CachedUser cachedUser = MakeCachedUser(user);

            // Set replaces any existing entry under the same key. RemovedCallback stamps
            // ModifiedDate when the entry later expires or is removed.
            _cache.Set(key, cachedUser, new CacheItemPolicy
            {
                SlidingExpiration = _cacheExpiration,
                RemovedCallback = UpdateModifiedDate
            });

            // Stamps the store itself, which RemovedCallback does not cover.
            UpdateModifiedDate();

            return cachedUser;
        }

        public CacheType CacheType { get { return CacheType.UserCache; } }

        public CacheInfo CacheInfo
        {
            get
            {
                return new CacheInfo
                {
                    Size = _cache.Count(),
                    ModifiedDate = ModifiedDate
                };
            }
        }

        public void InvalidateCache()
        {
            // ToList takes a snapshot of the entries first, so removing them does not change the
            // sequence being enumerated. Each Remove stamps ModifiedDate.
            foreach (var entry in _cache.ToList())
            {
                Remove(entry.Key);
            }
        }

        private void Remove(string userKey)
        {
            _cache.Remove(userKey);
            UpdateModifiedDate();
        }

        /// <summary>
        /// The unused parameter lets this method serve as the RemovedCallback, which passes removal
        /// arguments.
        /// </summary>
        private void UpdateModifiedDate(object args = null)
        {
            ModifiedDate = _dateTimeProvider.UtcNow();
        }

        private static CachedUser MakeCachedUser(User user)
        {
            // Attributes and CustomProperties are copied into new arrays, while Roles is assigned
            // as is.
            return  new CachedUser
            {
                Name = user.Name,
                ID = user.ID,
                UserId = user.UserId,
                UserDirectory =  user.UserDirectory,
                UserDirectoryConnectorName = user.UserDirectoryConnectorName,
                Roles = user.Roles,
                Inactive = user.Inactive,
                Attributes = user.Attributes.Select(f => new Tuple<string, string>(f.AttributeType, f.AttributeValue)).ToArray(),
                CustomProperties = user.CustomProperties.Select(f => new CachedCustomProperty(f.ID, f.Value, f.Definition)).ToArray()
            };
        }

        public void Dispose()
        {
            if (!ReferenceEquals(_cache, MemoryCache.Default))
            {
                _cache?.Dispose();
            }
            _modifiedDateLock?.Dispose();
        }
    }
}
