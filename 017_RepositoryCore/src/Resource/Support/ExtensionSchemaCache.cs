/*
 * Caches the JSON schemas (.qext files) that extensions upload as static content, keyed by schema
 * name, and returns them merged for a set of extensions. A per-extension map records which schema
 * names each extension contributed, so a change to one Extension entity evicts only those schemas,
 * while InvalidateCache clears everything. A lookup first reads the cache under the read lock. On
 * a miss it reads and parses the files under the write lock and stores them. Every change to the
 * maps and the modified date happens inside the ReaderWriterLockSlim.
 */
using Newtonsoft.Json.Linq;
using Garvovex.RulesEngine.Cache;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Repository.Core.Resource.Support
{
    internal class ExtensionSchemaCache : IExtensionSchemaCache, ICacheApi, IDisposable
    {
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IFileDataLocationTranslator _fileDataLocationTranslator;
        private readonly IFileSystem _fileSystem;
        private readonly ReaderWriterLockSlim _cacheLock = new ReaderWriterLockSlim();
        private readonly IQSLog _systemLog;
        /// <summary>
        /// Extension ID to the schema names loaded for it. Entries leave this map only on a full
        /// invalidation, so after a per-extension eviction the names stay while their schemas are
        /// gone.
        /// </summary>
        private Dictionary<Guid, List<string>> _extensionSchemaMap;

        /// <summary>
        /// Schema name to parsed schema, shared by all extensions. Two extensions with the same
        /// schema name share one slot, and the last one loaded wins.
        /// </summary>
        private Dictionary<string, JObject> _schemaCache;

        private DateTime _modifiedDate;

        public ExtensionSchemaCache(
            IChangeMonitor changeMonitor,
            IFileDataLocationTranslator fileDataLocationTranslator,
            IFileSystem fileSystem,
            IQSLogManager logManager, IDateTimeProvider dateTimeProvider)
        {
            // Edits to an Extension entity reach ChangeMonitor_EntityChanged, which evicts that
            // extension's schemas.
            changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(Extension) }, ChangeMonitor_EntityChanged);

            _fileDataLocationTranslator = fileDataLocationTranslator;
            _fileSystem = fileSystem;
            _systemLog = logManager.GetLogger(Facility.Repository, MethodInfo.GetCurrentMethod().DeclaringType);
            _dateTimeProvider = dateTimeProvider;
            // Creates the empty maps. Every read and write path depends on them existing.
            InvalidateCache();
        }

        public CacheType CacheType => CacheType.ExtensionSchemaCache;

        /// <summary>
        /// Size counts cached schemas, not extensions.
        /// </summary>
        public CacheInfo CacheInfo => new CacheInfo
        {
            Size = _cacheLock.Read(() => _schemaCache.Count),
            ModifiedDate = _modifiedDate
        };

        public void InvalidateCache()
        {
            _cacheLock.Write(() =>
            {
                _extensionSchemaMap = new Dictionary<Guid, List<string>>();
                _schemaCache = new Dictionary<string, JObject>();
                _modifiedDate = _dateTimeProvider.UtcNow();
                _systemLog.Info("Extension schema cache invalidated");
            });
        }

        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            // Only Extension changes are handled, and the log line is written only when the
            // extension had mapped schemas.
            if (e.ChangeInfo.EntityType == typeof(Extension)
                && InvalidateCache(e.ChangeInfo.EntityID, out var affectedSchemas))
            {
                _systemLog.Info(Format.AsInvariant($"Extension schema cache invalidated for extension: {e.ChangeInfo.EntityID}. Affected schemas: {string.Join(", ", affectedSchemas)}"));
            }
        }

        /// <summary>
        /// Under the write lock, removes the extension's schemas from _schemaCache and returns true
        /// if it had a map entry. When it had none, TryGetValue sets schemaNames to null, so
        /// affectedSchemas comes back null alongside false.
        /// </summary>
        private bool InvalidateCache(Guid extensionId, out List<string> affectedSchemas)
        {
            var schemaNames = new List<string>();
            var any = _cacheLock.Write(() =>
            {
                if (_extensionSchemaMap.TryGetValue(extensionId, out schemaNames ))
                {
                    schemaNames.ForEach(x => _schemaCache.Remove(x));
                    _modifiedDate = _dateTimeProvider.UtcNow();
                    return true;
                }

                return false;
            });

            affectedSchemas = schemaNames;
            return any;
        }

        /// <summary>
        /// Merges the schemas of all the given extensions. On a duplicate name the earliest
        /// extension in the sequence keeps the schema, and later ones are logged and skipped.
        /// Extensions with no schemas are simply left out.
        /// </summary>
        public Dictionary<string, dynamic> GetSchemas(IEnumerable<Extension> extensions)
        {
            var schemaDictionary = new Dictionary<string, dynamic>();
            foreach (var extension in extensions)
            {
                if (TryGetSchemas(extension, out var schemas))
                {
                    foreach (var schemaEntry in schemas)
                    {
                        if (schemaDictionary.ContainsKey(schemaEntry.Key))
                        {
                            _systemLog.Warn(Format.AsInvariant($"Duplicate schema name: {schemaEntry.Key}, ignoring schema for extension: {extension.Name}"));
                            continue;
                        }

                        schemaDictionary[schemaEntry.Key] = schemaEntry.Value;
                    }
                }
            }

            return schemaDictionary;
        }

        /// <summary>
        /// If any of the extension's schemas is still cached, only that cached subset is returned
        /// and nothing is reloaded. Otherwise the schemas are loaded from static content.
        /// Exceptions from that path, such as from GetDataLocationOnDisk, are logged and count as
        /// no schemas.
        /// </summary>
        private bool TryGetSchemas(Extension extension, out IDictionary<string, JObject> schemas)
        {
            schemas = ReadFromCache(extension);
            if (schemas.Any())
            {
                return true;
            }

            try
            {
                return TryUpdateCache(extension, out schemas);
            }
            catch (Exception e)
            {
                _systemLog.Warn(Format.AsInvariant($"Unable to locate schema static content reference for extension: {extension.Name}"), e);
                return false;
            }
        }

        /// <summary>
        /// Returns a fresh dictionary, so callers iterate without holding the lock. Names whose
        /// schema was evicted are skipped, and an emptied result makes TryGetSchemas reload.
        /// </summary>
        private IDictionary<string, JObject> ReadFromCache(Extension extension)
        {
            return _cacheLock.Read(() =>
            {
                var schemas = new Dictionary<string, JObject>();

                if (_extensionSchemaMap.TryGetValue(extension.ID, out var schemaNames))
                {
                    foreach (var schemaName in schemaNames.Where(_schemaCache.ContainsKey))
                    {
                        schemas[schemaName] = _schemaCache[schemaName];
                    }
                }

                return schemas;
            });
        }

        private bool TryUpdateCache(Extension extension, out IDictionary<string, JObject> affectedSchemas)
        {
            affectedSchemas = new Dictionary<string, JObject>();

            // Only static references whose logical path ends in .qext, in any letter case, count
            // as schemas.
            var schemaReferences = extension.References
                .Where(x => x.StaticContentDataType == StaticContentDataTypeEnum.Static
                            && x.LogicalPath.EndsWith(".qext", StringComparison.OrdinalIgnoreCase))
                .ToList();

            if (!schemaReferences.Any())
            {
                _systemLog.Warn(Format.AsInvariant($"No schema (.qext) uploaded for extension: {extension.Name}"));
                return false;
            }

            // A lambda cannot capture an out parameter, so the dictionary is reached through this
            // local.
            var schemas = affectedSchemas;

            return _cacheLock.Write(() =>
            {
                foreach (var schemaReference in schemaReferences)
                {
                    // Blob-backed references are read through FileName. Other references have
                    // their data location translated to a path on disk.
                    var schemaDataLocation = schemaReference.BlobId != Guid.Empty
                        ? schemaReference.FileName
                        : _fileDataLocationTranslator.GetDataLocationOnDisk(schemaReference.DataLocation);

                    try
                    {
                        // The schema name is the file name without its extension, e.g.
                        // "data/map.qext" gives "map".
                        var schemaName = System.IO.Path.GetFileNameWithoutExtension(schemaDataLocation);
                        if (schemaName == null)
                        {
                            _systemLog.Warn(Format.AsInvariant($"Invalid schema name for schema reference: {schemaReference.ID} for extension: {extension.Name}"));
                            continue;
                        }

                        schemas[schemaName] = JObject.Parse(_fileSystem.ReadAllText(schemaDataLocation));
                    }
                    catch (Exception e)
                    {
                        // A file that fails to read or parse is logged at Info and skipped, so the
                        // remaining references still load.
                        _systemLog.Info(Format.AsInvariant($"Invalid extension schema: {schemaDataLocation} for extension: {extension.Name}"), e);
                    }
                }

                // The extension is mapped only when at least one schema parsed, so a failed load
                // is tried again on the next request.
                if (!schemas.Any())
                {
                    _systemLog.Warn(Format.AsInvariant($"No schema (.qext) found among static content for extension: {extension.Name}"));
                    return false;
                }

                // Replaces the extension's name list and overwrites any cached schema with the
                // same name.
                _extensionSchemaMap[extension.ID] = schemas.Keys.ToList();
                foreach (var schemaEntry in schemas)
                {
                    _schemaCache[schemaEntry.Key] = schemaEntry.Value;
                }

                _modifiedDate = _dateTimeProvider.UtcNow();
                return true;
            });
        }

        public void Dispose() => _cacheLock.Dispose();
    }
}
