/*
 * Keeps registered change-notification listeners grouped by entity type in a concurrent dictionary
 * of plain lists. The dictionary manages the type keys. Every read or write of a list's contents
 * goes through one shared lock, and readers get copies or new lists. A cached set of registered
 * types is rebuilt lazily and dropped whenever a type key is created or removed.
 */
namespace Repository.Core.Repository.Notification
{
   using System;
   using System.Collections.Concurrent;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Linq;

   using Garvovex.Sense.Logging;

   using global::Repository.Domain;

   public class NotificationListenerCollection : INotificationListenerCollection
   {
      private readonly IChangeNotificationListenerSupport _changeNotificationListenerSupport;
      private readonly ConcurrentDictionary<Type, List<IChangeNotificationListener>> _changeNotificationListeners;
      private readonly object _listLock = new object();
      private readonly IQSLog _log;
      /// <summary>
      /// Null means the set is rebuilt on the next Types read.
      /// </summary>
      private HashSet<Type> _types;

      public NotificationListenerCollection(IQSLogManager logManager, IChangeNotificationListenerSupport changeNotificationListenerSupport)
      {
         _changeNotificationListenerSupport = changeNotificationListenerSupport;
         _changeNotificationListeners = new ConcurrentDictionary<Type, List<IChangeNotificationListener>>();
         _log = logManager.GetLogger(Facility.Notification, GetType());
      }

      /// <summary>
      /// The returned set is the cached instance itself, shared by all callers until it is
      /// invalidated.
      /// </summary>
      public HashSet<Type> Types
      {
         get
         {
            if (_types != null)
            {
               return _types;
            }
            _types = new HashSet<Type>();
            _types.UnionWith(_changeNotificationListeners.Keys);
            return _types;
         }
      }

      public bool TryAdd(IChangeNotificationListener listener, out Guid handle)
      {
         if (listener == null)
         {
            throw new ArgumentNullException("listener");
         }
         if (string.IsNullOrWhiteSpace(listener.TypeName))
         {
            throw new ArgumentException("ChangeNotificationListener.TypeName cannot be null or whitespace");
         }

         var type = _changeNotificationListenerSupport.GetEntityType(listener.TypeName);
         // Duplicates are found with the listener's own Equals against a snapshot of that type's
         // list. A match hands back the existing handle and returns false instead of adding.
         var existing = GetListeners(type).FirstOrDefault(item => item.Equals(listener));
         if (existing != null)
         {
            _log.Debug(string.Format(CultureInfo.InvariantCulture, "Skip adding ChangeNotificationListener to collection with Handle {0} for Type {1}. Same listener is already registered.", listener.Handle, listener.TypeName));
            handle = existing.Handle;

            return false;
         }

         // The add delegate creates the first list for a new type and clears the type cache. The
         // update delegate appends under the list lock. ConcurrentDictionary may run either
         // delegate more than once under contention.
         _changeNotificationListeners.AddOrUpdate
         (type, 
            modelType =>
            {
               _types = null;
               return new List<IChangeNotificationListener> {listener};
            },
          (modelType, listeners) =>
            {
               lock (_listLock)
               {
                  listeners.Add(listener);
                  return listeners;
               }
            }
         );

         _log.Debug(string.Format(CultureInfo.InvariantCulture, "Added ChangeNotificationListener to collection with Handle {0} for Type {1}", listener.Handle, listener.TypeName));
         handle = listener.Handle;

         return true;
      }

      public void Remove(Guid handle)
      {
         // Every type whose list holds the handle is visited, and all listeners with that handle
         // are removed there. An unknown handle changes nothing.
         var found = _changeNotificationListeners.Where(x => x.Value.Exists(y => y.Handle == handle));
         foreach (var keyValuePair in found)
         {
            lock (_listLock)
            {
               keyValuePair.Value.RemoveAll(item => item.Handle == handle);
               _log.Debug(string.Format(CultureInfo.InvariantCulture, "Removed Handle {0} for Type {1} from collection", handle, keyValuePair.Key.Name));
               // Once a type has no listeners left, its key is dropped and the cached type set is
               // invalidated.
               if (keyValuePair.Value.Count <= 0)
               {
                  _changeNotificationListeners.TryRemove(keyValuePair.Key, out var _);
                  _log.Debug(string.Format(CultureInfo.InvariantCulture, "No listeners remain for Type {0}, collection cleared for that Type", keyValuePair.Key.Name));
                  _types = null;
               }
            }
         }
      }

      /// <summary>
      /// Only listeners of kind TListener are searched, so a handle belonging to another listener
      /// kind gives null.
      /// </summary>
      public IChangeNotificationListener GetListener<TListener>(Guid handle) where TListener : IChangeNotificationListener
      {
         lock (_listLock)
         {
            return _changeNotificationListeners.Values
               .SelectMany(x => x)
               .OfType<TListener>()
               .FirstOrDefault(listener => listener.Handle == handle);
         }
      }

      public List<ICallbackChangeNotificationListener> GetListeners(Guid clientId)
      {
         lock (_listLock)
         {
            return _changeNotificationListeners.Values
               .SelectMany(x => x)
               .OfType<ICallbackChangeNotificationListener>()
               .Where(listener => listener.ClientId == clientId)
               .ToList();
         }
      }

      public List<IChangeNotificationListener> GetListeners(Type type)
      {
         // An unregistered type gives a fresh empty list rather than null.
         if (!_changeNotificationListeners.TryGetValue(type, out var values))
         {
            return new List<IChangeNotificationListener>();
         }

         lock (_listLock)
         {
            // A copy is returned so callers can iterate while other threads add or remove
            // listeners.
            return new List<IChangeNotificationListener>(values);
         }
      }

      public List<IChangeNotificationListener> GetListeners(string typeName)
      {
         // Matching ignores case, unlike the exact name match in ChangeInfoJsonConverter. An
         // unknown name gives an empty list.
         var type = ModelRegistry.ModelClasses.FirstOrDefault(
            t => t.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase));

         if (type == null)
         {
            return new List<IChangeNotificationListener>();
         }

         return GetListeners(type);
      }

      public List<TListener> GetListeners<TListener>() where TListener : IChangeNotificationListener
      {
         lock (_listLock)
         {
            return _changeNotificationListeners.Values
               .SelectMany(x => x)
               .OfType<TListener>()
               .ToList();
         }
      }

      public Type GetListenerEntityType(Guid handle)
      {
         // With no match, FirstOrDefault yields a default pair, so the method returns null.
         var entityType = _changeNotificationListeners.FirstOrDefault(x => x.Value.Exists(y => y.Handle == handle));
         
         return entityType.Key;
      }
   }
}
