/*
 * Keeps an in-memory total of data segment sizes per app, so an app's size can be read without
 * querying the repository. InitializeAsync rebuilds the whole cache from every segment that has an
 * app. Change notifications for segments and apps, registered in the constructor, keep it current
 * afterwards. Get sums an app's per-segment sizes. Until the app's own segments are recorded, it
 * falls back to a size copied from another app by CopyTempAppSize, and returns 0 when neither
 * exists.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Helper
{
    /// <summary>
    /// Cache for calculated app size.
    /// </summary>
    public class AppSizeCache : IAppSizeCache
    {
        private readonly IWorkScope _workScope;
        private readonly IChangeMonitor _changeMonitor;
        private readonly IQSLog _logger;
        /// <summary>
        /// Maps app ID to a map of segment ID to segment size; an app's size is the sum of the
        /// inner values.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, long>> _appSizeCache;
        /// <summary>
        /// Holds sizes copied from another app, keyed by the receiving app ID; the entry is dropped
        /// once that app gets a segment recorded or is deleted.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, long> _tempAppSizeCache;

        public AppSizeCache(IWorkScope workScope, IChangeMonitor changeMonitor, IQSLogManager logManager)
        {
            _workScope = workScope;
            _changeMonitor = changeMonitor;
            _logger = logManager.GetLogger(Facility.Repository, this.GetType());
            _appSizeCache = new ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, long>>();
            _tempAppSizeCache = new ConcurrentDictionary<Guid, long>();

            // Registered for both segment and app changes; the finalizer removes the same
            // registration with the same type array.
            _changeMonitor.RegisterEntityChangedEventHandler(
                new[] { typeof(AppDataSegment), typeof(App) },
                ChangeMonitor_EntityChanged);
        }

        ~AppSizeCache()
        {
            _changeMonitor.UnRegisterEntityChangedEventHandler(
                new[] { typeof(AppDataSegment), typeof(App) },
                ChangeMonitor_EntityChanged);
        }

        /// <summary>
        /// Initializes app cache
        /// </summary>
        public Task InitializeAsync()
        {
            return ResetCacheAsync();
        }

        /// <summary>
        /// Waits for app size cache to be ready
        /// </summary>
        public async Task WaitForSizeSync(Guid AppId)
        {
            int tries = 0;
            // Polls at most 50 times with a 40 ms delay, about two seconds in all, and returns
            // without an error whether or not the entry appeared.
            while (!_appSizeCache.ContainsKey(AppId) && tries++ < 50)
            {
                await Task.Delay(40);
            }
        }

        /// <summary>
        /// Returns app size for specific app ID.
        /// </summary>
        public long Get(Guid appID)
        {
            if (_appSizeCache.TryGetValue(appID, out var pair))
            {
                // For example, segments of 100 and 250 give 350; this entry wins over any temp
                // value for the same app.
                return pair.Values.Sum();
            }
            if (_tempAppSizeCache.TryGetValue(appID, out var value))
            {
                return value;
            }
            return 0;
        }

        public void CopyTempAppSize(Guid targetAppId, Guid sourceAppId)
        {
            // TryAdd keeps an existing temp value for the target; the copied value is the source's
            // size at this moment, which may itself be a temp value or 0.
            _tempAppSizeCache.TryAdd(targetAppId, this.Get(sourceAppId));
        }

        private Task ResetCacheAsync()
        {
            // Runs on a separate task; both maps are cleared before the reload, so Get may return
            // 0 for an app until its segments are added again.
            return Task.Factory.StartNew(() =>
                {
                    _workScope.Work<ISecurityAwareRepository> (repository =>
                        {
                            // Clear cache
                            _appSizeCache.Clear();
                            _tempAppSizeCache.Clear();

                            // Fetch all app data segments and store it in cache
                            repository.GetAllWithoutSecurity<AppDataSegment>(x => x.App != null, false)
                                .Select(x => new Tuple<Guid, Guid, long>(x.App.ID, x.ID, x.Size))
                                .ToList()
                                .ForEach(x => UpdateCache(x.Item1, x.Item2, x.Item3));
                        });
                })
                .Catch<Exception>((ex) => _logger.Error("Error in reset app size cache", ex));
        }

        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            if (e.ChangeInfo.EntityType != typeof(AppDataSegment) &&
                e.ChangeInfo.EntityType != typeof(App))
            {
                return;
            }

            switch (e.ChangeInfo.ChangeType)
            {
                // Adding or updating an app changes nothing here; only segment changes reload a
                // size.
                case ChangeType.Add:
                case ChangeType.Update:
                    if (e.ChangeInfo.EntityType == typeof(AppDataSegment))
                    {
                        _workScope.Work<ISecurityAwareRepository>(repository =>
                        {
                            // The segment is reloaded by its ID; if it no longer exists or has no
                            // app, the cache is left as is.
                            var segment = repository.TryGetWithoutSecurity<AppDataSegment>(e.ChangeInfo.EntityID);
                            var appID = segment?.App?.ID;
                            if (appID != null)
                            {
                                UpdateCache(appID.Value, segment.ID, segment.Size);
                            }
                        });
                    }
                    break;

                case ChangeType.Delete:
                    if (e.ChangeInfo.EntityType == typeof(AppDataSegment))
                    {
                        // Deleting a segment removes only its size; deleting an app drops the
                        // app's whole entry and any temp size.
                        DeleteCacheByAppDataSegmentId(e.ChangeInfo.EntityID);
                    }
                    else
                    {
                        DeleteCacheByAppId(e.ChangeInfo.EntityID);
                    }
                    break;
            }
        }

        private void UpdateCache(Guid appID, Guid appDataSegmentID, long size)
        {
            // Creates the app's inner map on first use and replaces any earlier size for the same
            // segment.
            _appSizeCache
                .GetOrAdd(appID, new ConcurrentDictionary<Guid, long>())
                .AddOrUpdate(
                    appDataSegmentID,
                    size,
                    (key, oldValue) => size);

            // Once the app has real segment data, its copied temp size is no longer needed.
            _tempAppSizeCache.TryRemove(appID, out size);
        }

        private void DeleteCacheByAppId(Guid appID)
        {
            _appSizeCache.TryRemove(appID, out _);
            _tempAppSizeCache.TryRemove(appID, out _);
        }

        private void DeleteCacheByAppDataSegmentId(Guid appDataSegmentID)
        {
            // The segment's app isn't known here, so every app's map is searched, stopping at the
            // first one that held the segment. An app whose last segment is removed keeps an empty
            // map, so Get returns 0 for it.
            foreach (var pair in _appSizeCache.Values)
            {
                if (pair.TryRemove(appDataSegmentID, out _))
                {
                    return;
                }
            }
        }
    }
}
