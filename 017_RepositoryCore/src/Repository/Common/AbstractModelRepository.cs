/*
 * Base for model repositories. It declares the abstract bulk delete, reference cleanup, update,
 * existence and lookup operations that concrete repositories implement, and supplies a shared
 * optimistic-concurrency check. CheckConflicts throws a ConflictException describing the stored
 * item when the persisted copy is newer than the incoming one by more than a small tolerance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository.Common
{
    public abstract class AbstractModelRepository : Loggable, IModelRepository
    {
        /// <summary>
        /// Maps the persisted item's runtime type to the type used for the model name lookup and
        /// the log message.
        /// </summary>
        private readonly ITypeResolver _typeResolver;
        private readonly IQSLog _log;

        public abstract void DeleteManyBy(Type relatedType, IEnumerable<IRepositoryObject> items);

        public abstract void CleanManyReferencesBy(Type relatedType, IEnumerable<IRepositoryObject> items,
            PropertyInfo property);

        public abstract void UpdateBy(Type relatedType, IEnumerable<RepositoryObjectPair> itemPairs, string actionType);

        public abstract bool ExistsByID(Guid id);

        public abstract List<IRepositoryObject> GetAllBase();

        public abstract IRepositoryObject GetBase(Guid id, bool appendPrivileges = false);

        public abstract IEnumerable<IRepositoryObject> UpdateManyBy(IEnumerable<IRepositoryObject> item, bool appendPrivileges = false,
            long privilegesFilter = 0xFFFFFFFF);

        protected AbstractModelRepository(ITypeResolver typeResolver, Facility facility, IQSLogManager logManager)
            : base(facility, logManager)
        {
            _typeResolver = typeResolver;
            // Logs under the RepositoryCore facility and the concrete subclass type, whatever
            // facility was passed to the base constructor.
            _log = logManager.GetLogger(Facility.RepositoryCore, GetType());
        }

        public void CheckConflicts(IRepositoryObject persistedItem, IRepositoryObject item)
        {
            CheckConflicts(persistedItem, item.ModifiedDate);
        }

        public void CheckConflicts(IRepositoryObject persistedItem, DateTime itemModifiedDate)
        {
            // Dividing ticks by 10000 gives whole milliseconds. A conflict needs the stored time
            // to exceed the incoming one by more than 4 ms. With stored 1000 ms and incoming 995,
            // 996 > 995 throws, while incoming 996 does not.
            long persistedItemModifiedTicks = persistedItem.ModifiedDate.Ticks/10000;
            long itemModifiedTicks = itemModifiedDate.Ticks/10000;
            if (persistedItemModifiedTicks - 4 > itemModifiedTicks)
            {
                var type = _typeResolver.GetType(persistedItem.GetType());
                var modelName = ModelRegistry.LookupModelObjectName(type, persistedItem);
                var message = string.Format(CultureInfo.InvariantCulture,
                    "Database object has newer timestamp than object being modified; pim4: {0}, itms: {1}, ityp: {2}",
                    (persistedItemModifiedTicks - 4), itemModifiedTicks, type);
                _log.Info(message);

                // The exception reports the stored item's ID, model name, last modifier and
                // ModifiedDate, not the incoming values.
                throw new ConflictException(new ConflictItem
                        (
                        persistedItem.ID,
                        modelName,
                        persistedItem.ModifiedByUserName,
                        persistedItem.ModifiedDate
                        )
                    );
            }
        }
    }
}
