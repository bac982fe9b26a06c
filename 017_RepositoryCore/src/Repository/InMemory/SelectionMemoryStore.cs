/*
 * Keeps selections in a dictionary guarded by a reader-writer lock and hands out copies made by a
 * binary DataContract round trip, so callers never receive the stored objects. GetAll also keeps
 * the serialized form of the whole list. Add and Delete clear that cache, so the next GetAll
 * rebuilds it from the current contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;

using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;

using Repository.Domain.Model;
using Repository.Core.Repository.Helper;

namespace Repository.Core.Repository.InMemory
{
    internal class SelectionMemoryStore : ISelectionMemoryStore
    {
        private readonly ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim();
        private readonly IDictionary<Guid, Selection> _selections = new Dictionary<Guid, Selection>();
        /// <summary>
        /// Cached serialized list used by GetAll; null means it must be rebuilt.
        /// </summary>
        private byte[] _serializedSelections;

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "MemoryStream is disposed by XMLWriter")]
        private static byte[] Serialize<T>(T theObject)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var stream = new MemoryStream();
            {
                using (var xmlWriter = XmlDictionaryWriter.CreateBinaryWriter(stream))
                {
                    serializer.WriteObject(xmlWriter, theObject);
                }
            }
            return stream.ToArray();
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "MemoryStream is disposed by XMLReader")]
        private static T Deserialize<T>(byte[] data)
        {
            var serializer = new DataContractSerializer(typeof(T));
            {
                using (var stream = new MemoryStream(data))
                using (var reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
                {
                    return (T)serializer.ReadObject(reader);
                }
            }
        }

        public Selection Get(Guid selectionId)
        {
            try
            {
                // The serialize-then-deserialize round trip yields a separate object graph. A
                // missing id surfaces as a KeyNotFoundException from the indexer and is turned
                // into a not-found backend exception.
                return _readerWriterLock.Read(() =>
                {
                    return
                        Deserialize<Selection>(Serialize(_selections[selectionId]));
                });
            }
            catch (KeyNotFoundException)
            {
                throw BackendException.NotFound(() => "Key not found");
            }
        }

        public IEnumerable<Selection> GetAll()
        {
            return
                _readerWriterLock.Read(() =>
                {
                    // Only the first GetAll after a change pays for serializing; later calls just
                    // deserialize the cached bytes into fresh copies.
                    if (_serializedSelections == null)
                        _serializedSelections = Serialize(_selections.Values.ToList());

                    return
                        Deserialize<IList<Selection>>(_serializedSelections);
                });
        }

        public IEnumerable<Selection> GetContainingSelections(Guid id)
        {
            return
                _readerWriterLock.Read(() =>

                    _selections.Values.Where(selection =>
                                             selection.Items.Any(selItem => selItem.ObjectID == id))
                                      .ToList()
                                      .Select(s => Get(s.ID))
                );
        }

        public bool Exists(Guid selectionId)
        {
            return
                _readerWriterLock.Read(() =>
                    _selections.ContainsKey(selectionId)
                );
        }

        public void Add(Guid selectionId, Selection selection)
        {
            _readerWriterLock.Write(() =>
            {
                // Indexer assignment inserts or replaces, so a repeated id overwrites the earlier
                // selection.
                _selections[selectionId] = selection;
                _serializedSelections = null;
            });
        }

        public void Delete(Guid selectionId)
        {
            _readerWriterLock.Write(() =>
            {
                // Removing an absent id does nothing, but the cache is still cleared.
                _selections.Remove(selectionId);
                _serializedSelections = null;
            });
        }

        public void Update(Guid selectionId, Selection selection)
        {
            // Update is the same upsert as Add.
            Add(selectionId, selection);
        }

        public void Dispose()
        {
            _readerWriterLock.Dispose();
        }
    }
}
