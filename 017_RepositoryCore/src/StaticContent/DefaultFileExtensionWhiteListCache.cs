/*
 * Caches the four seeded default file-extension whitelists, one for each content library type.
 * Each one is loaded from the repository on its first request and dropped when the change monitor
 * reports that the entity changed. Get maps the library type to a cache field and a seed ID, then
 * passes the field by reference to GetOrUpdate. The change handler sets the matching field to
 * null, so the next Get reloads it. Every read and invalidation of the four fields goes through
 * one lock object.
 */
using System;
using JetBrains.Annotations;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Ioc;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Core.Seeding;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.StaticContent
{
    [UsedImplicitly]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Class is registered as single instance and lives throughout the lifetime of the process")]
    public class DefaultFileExtensionWhiteListCache: IDefaultFileExtensionWhiteListCache
    {
        /// <summary>
        /// Registering in the constructor means invalidation starts as soon as the instance exists,
        /// before the first load.
        /// </summary>
        public DefaultFileExtensionWhiteListCache(IChangeMonitor changeMonitor, IWorkScope workScope)
        {
            _workScope = workScope;

            _appContentDefaultWhiteList = null;
            _extensionLibraryDefaultWhiteList = null;
            _contentLibraryDefaultWhiteList = null;
            _sharedContentDefaultWhiteList = null;

            // register to DatabaseChange
            changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(FileExtensionWhiteList) }, ChangeMonitor_EntityChanged);
        }


        public FileExtensionWhiteList Get(ContentLibraryType libraryType)
        {
            switch (libraryType)
            {
                case ContentLibraryType.AppContent:
                    return GetOrUpdate(ref _appContentDefaultWhiteList, SeedConstants.AppContentDefaultWhiteListId);

                case ContentLibraryType.Extension:
                    return GetOrUpdate(ref _extensionLibraryDefaultWhiteList, SeedConstants.ExtensionLibraryDefaultWhiteListId);

                case ContentLibraryType.ContentLibrary:
                    return GetOrUpdate(ref _contentLibraryDefaultWhiteList, SeedConstants.ContentLibraryDefaultWhiteListId);

                case ContentLibraryType.SharedContent:
                    return GetOrUpdate(ref _sharedContentDefaultWhiteList, SeedConstants.SharedContentDefaultWhiteListId);

                default:
                    // Any library type outside these four cases throws instead of returning a
                    // whitelist.
                    throw new ArgumentOutOfRangeException(nameof(libraryType), libraryType, null);
            }
        }

        /// <summary>
        /// Passing the field by ref lets this one helper fill whichever cache field the caller
        /// picked.
        /// </summary>
        private FileExtensionWhiteList GetOrUpdate(ref FileExtensionWhiteList defaultWhiteList, Guid defaultWhiteListId)
        {
            lock (_lock)
            {
                // The load runs inside the lock, so concurrent callers wait for a single
                // repository read. The same lock serialises loads for all four types. If
                // GetOrDefault returns null, the field stays null and every later call queries
                // again.
                return defaultWhiteList ?? (defaultWhiteList = _workScope.Work<IModelRepository<FileExtensionWhiteList>, IPrivileges, FileExtensionWhiteList>(
                    (whiteListRepository, privileges) =>
                    {
                        // Elevation lasts only for this single read, so the default whitelist is
                        // loaded whatever the current caller's rights.
                        using (privileges.ElevatePrivileges())
                        {
                            return whiteListRepository.GetOrDefault(defaultWhiteListId);
                        }
                    }));
            }
        }

        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            // Events for other entity types are ignored here, even though registration names only
            // this type.
            if (e.ChangeInfo.EntityType != typeof(FileExtensionWhiteList))
            {
                return;
            }

            // A changed whitelist whose ID matches none of the four seed IDs leaves the cache
            // untouched.
            if (e.ChangeInfo.EntityID == SeedConstants.AppContentDefaultWhiteListId)
            {
                lock (_lock)
                {
                    _appContentDefaultWhiteList = null;
                }
            }
            else if (e.ChangeInfo.EntityID == SeedConstants.ExtensionLibraryDefaultWhiteListId)
            {
                lock (_lock)
                {
                    _extensionLibraryDefaultWhiteList = null;
                }
            }
            else if (e.ChangeInfo.EntityID == SeedConstants.ContentLibraryDefaultWhiteListId)
            {
                lock (_lock)
                {
                    _contentLibraryDefaultWhiteList = null;
                }
            }
            else if (e.ChangeInfo.EntityID == SeedConstants.SharedContentDefaultWhiteListId)
            {
                lock (_lock)
                {
                    _sharedContentDefaultWhiteList = null;
                }
            }
        }

        private readonly IWorkScope _workScope;

        private FileExtensionWhiteList _appContentDefaultWhiteList;
        private FileExtensionWhiteList _extensionLibraryDefaultWhiteList;
        private FileExtensionWhiteList _contentLibraryDefaultWhiteList;
        private FileExtensionWhiteList _sharedContentDefaultWhiteList;

        private readonly object _lock = new object();
    }
}
