/*
 * Caches licence vault items in memory, indexed two ways: by licence ID, and by product level.
 * Each level points to at most one item. All access goes through one ReaderWriterLockSlim, with
 * lookups under _lock.Read and changes under _lock.Write. Items are copied on the way in and on
 * the way out, so callers never hold the cached instances. Adding a licence for a level takes that
 * level from any earlier holder, and drops the holder from the ID index once no level refers to
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Model;

namespace Repository.Core.Licensing
{
    public sealed class LicenseVaultItemCache : ILicenseVaultItemCache
    {
        /// <summary>
        /// The whole batch is applied inside one _lock.Write call, so readers see either none of it
        /// or all of it.
        /// </summary>
        public void AddOrUpdateMany(List<ILicenseVaultItem> items)
        {
            _lock.Write(() =>
            {
                foreach (var item in items)
                {
                    InnerAddOrUpdate(item);
                }
            });
        }

        public void AddOrUpdate(ILicenseVaultItem item)
        {
            _lock.Write(() =>
            {
                InnerAddOrUpdate(item);
            });
        }

        /// <summary>
        /// The copy is made after the read lock is released. When nothing is found, item is null
        /// and the result is false.
        /// </summary>
        public bool TryGet(LicenseProductLevel level, out ILicenseVaultItem item)
        {
            bool success = false;
            ILicenseVaultItem cachedItem = null;
            _lock.Read(() =>
            {
                success = _levelCache.TryGetValue(level, out cachedItem);
            });
            item = cachedItem?.Copy();
            return success;
        }
        public bool TryGet(System.Guid id, out ILicenseVaultItem item)
        {
            bool success = false;
            ILicenseVaultItem cachedItem = null;
            _lock.Read(() =>
            {
                success = _idCache.TryGetValue(id, out cachedItem);
            });
            item = cachedItem?.Copy();
            return success;
        }

        public void Delete(System.Guid id)
        {
            _lock.Write(()=>
            {
                InnerDelete(id);
            });
        }

        public void DeleteMany(List<System.Guid> ids)
        {
            _lock.Write(() =>
            {
                foreach (var id in ids)
                {
                    InnerDelete(id);
                }
            });
        }

        /// <summary>
        /// Swaps in fresh dictionaries instead of clearing the current ones.
        /// </summary>
        public void Flush()
        {
            _lock.Write(() => {
                _levelCache = new Dictionary<LicenseProductLevel, ILicenseVaultItem>();
                _idCache = new Dictionary<System.Guid, ILicenseVaultItem>();
            });
        }

        public List<ILicenseVaultItem> GetAll()
        {
            // Returns copies of the items indexed by ID, taken while the read lock is held.
            return _lock.Read(()=> _idCache.Values.Select(container => container.Copy()).ToList());
        }

        public void Dispose()
        {
            _lock.Dispose();
        }

        /// <summary>
        /// Maps each product level to the one item that currently owns it.
        /// </summary>
        private Dictionary<LicenseProductLevel, ILicenseVaultItem> _levelCache = new Dictionary<LicenseProductLevel, ILicenseVaultItem>();
        /// <summary>
        /// Maps licence ID to its cached copy. It can hold an item that owns no level, if that item
        /// was stored with an empty level list.
        /// </summary>
        private Dictionary<System.Guid, ILicenseVaultItem> _idCache = new Dictionary<System.Guid, ILicenseVaultItem>();

        /// <summary>
        /// Example: A holds L1 and L2 and is re-added with L2 and L3. L1 is dropped, and L2 and L3
        /// point to the new copy. A stays in _idCache because the new copy carries its ID. If B
        /// alone held L3, B would leave _idCache.
        /// </summary>
        private void InnerAddOrUpdate(ILicenseVaultItem item)
        {
            ILicenseVaultItem itemToCache = item.Copy();

            //Check if the license already exists and, if so, remove the levels it no longer has
            if (_idCache.TryGetValue(item.LicenseEntity.ID, out ILicenseVaultItem currentIdItem))
            {
                // Compares against the incoming levels, so only levels the licence has lost are
                // removed from _levelCache.
                var oldLevels = currentIdItem.ProductLevels.Where(level => !itemToCache.ProductLevels.Contains(level));
                foreach (var oldLevel in oldLevels)
                {
                    _levelCache.Remove(oldLevel);
                }
            }
            //The product level in license
            foreach (LicenseProductLevel level in item.ProductLevels)
            {
                //Remove previous license for the product level and replace with this license
                if (_levelCache.TryGetValue(level, out ILicenseVaultItem currentLevelitem))
                {
                    _levelCache[level] = itemToCache;
                    //If the old item is not in the dictionary remove it
                    if (_levelCache.Values.All(c => c.LicenseEntity.ID != currentLevelitem.LicenseEntity.ID))
                    {
                        _idCache.Remove(currentLevelitem.LicenseEntity.ID);
                    }
                }
                else
                {
                    _levelCache[level] = itemToCache;
                }
            }
            // Stored last, so the new copy replaces any earlier entry under the same ID.
            _idCache[item.LicenseEntity.ID] = itemToCache;
        }
        private void InnerDelete(System.Guid id)
        {
            // Unknown IDs are ignored.
            if (_idCache.TryGetValue(id, out ILicenseVaultItem existingItem))
            {
                _idCache.Remove(id);
                foreach (LicenseProductLevel level in existingItem.ProductLevels)
                {
                    // A level is removed only if it still points to this licence, so levels since
                    // taken over by another licence stay in place.
                    if (_levelCache.TryGetValue(level, out ILicenseVaultItem item) &&
                        item.LicenseEntity.ID == id)
                    {
                        _levelCache.Remove(level);
                    }
                }
            }
        }

        /// <summary>
        /// The single lock guarding both dictionaries. Dispose releases it, so the cache should not
        /// be used after Dispose.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
    }
}
