/*
 * Describes one pending repository operation inside a transaction: the entity type, the operation
 * kind, a target ID, item or expression, and a database function that does the work. Every
 * constructor chains into the full one, which resolves the type, fills the fields and gives batch
 * and reference-cleaning items a fresh ID when none was given. Execute runs the stored function
 * against a context and replaces FinalItemPairs with its result. Pairs built from input items
 * therefore hold only until Execute runs. The Is* properties classify the operation, and the two
 * update checks also read the metadata that Execute creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using EntityFramework.Extensions;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Repository.Core.Repository.Database.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    [DebuggerDisplay(@"TransactionItem: {Operation} > Type={TypeName}, ID={ID}")]
    public class TransactionItem
    {
        /// <summary>
        /// Static and shared by every instance. Both the declared type and the item's runtime type
        /// pass through it before they are compared and stored.
        /// </summary>
        private static readonly ITypeResolver _typeResolver = new EntityFrameworkTypeResolver();

        internal TransactionItem(Type type
            , TransactionOperation op
            , Func<IDatabaseContext, TransactionItemMetaDataCarrier, IEnumerable<PersistableObjectPair>> dbFunc
            , Guid id)
            : this(type, op, dbFunc, id, null, null)
        { }

        /// <summary>
        /// Takes the ID from the item, so a null item throws here before the main constructor runs.
        /// </summary>
        internal TransactionItem(Type type
            , TransactionOperation op
            , Func<IDatabaseContext, TransactionItemMetaDataCarrier, IEnumerable<PersistableObjectPair>> dbFunc
            , IPersistableObject item)
            : this(type, op, dbFunc, item.ID, item, null)
        { }

        internal TransactionItem(Type type
            , TransactionOperation op
            , Func<IDatabaseContext, TransactionItemMetaDataCarrier, IEnumerable<PersistableObjectPair>> dbFunc
            , LambdaExpression expression)
            : this(type, op, dbFunc, Guid.Empty, null, expression)
        { }

        /// <summary>
        /// Guid.Empty is passed on, so if the operation is a batch kind, the main constructor
        /// replaces it with a new ID.
        /// </summary>
        internal TransactionItem(Type type
            , TransactionOperation op
            , Func<IDatabaseContext, TransactionItemMetaDataCarrier, IEnumerable<PersistableObjectPair>> dbFunc
            , IEnumerable<IPersistableObject> items)
            : this(type, op, dbFunc, Guid.Empty, null, null)
        {
            // Runs after the main constructor body, so it replaces the null set there.
            // ToDictionary throws if two items share an ID.
            FinalItemPairs = items.ToDictionary(item => item.ID, item => new PersistableObjectPair(item));
        }

        internal TransactionItem(Type type
            , TransactionOperation op
            , Func<IDatabaseContext, TransactionItemMetaDataCarrier, IEnumerable<PersistableObjectPair>> dbFunc
            , Expression<Func<IPersistableObject, IPersistableObject>> updateManyAction
            , IEnumerable<IPersistableObject> items)
            : this(type, op, dbFunc, Guid.Empty, null, null)
        {
            UpdateManyAction = updateManyAction;
            FinalItemPairs = items.ToDictionary(item => item.ID, item => new PersistableObjectPair(item));
        }

        internal TransactionItem(Type type, TransactionOperation op
            , Func<IDatabaseContext, TransactionItemMetaDataCarrier, IEnumerable<PersistableObjectPair>> dbFunc
            , List<PropertyChange> propertyChanges
            , IEnumerable<IPersistableObject> items)
            : this(type, op, dbFunc, Guid.Empty, null, null)
        {
            // Like the other list constructors, this body runs after the chained constructor has
            // set PropertyChanges to null, so these values are the ones kept.
            PropertyChanges = propertyChanges;
            FinalItemPairs = items.ToDictionary(item => item.ID, item => new PersistableObjectPair(item));
        }

        internal TransactionItem(Type type
            , TransactionOperation op
            , Func<IDatabaseContext, TransactionItemMetaDataCarrier, IEnumerable<PersistableObjectPair>> dbFunc
            , Guid id
            , IPersistableObject item
            , LambdaExpression expression)
        {
            // The argument is replaced by its resolved form, so Type may differ from the type the
            // caller passed.
            type = _typeResolver.GetType(type);
            var itemType = item != null ? _typeResolver.GetType(item.GetType()) : null;
            // When an item is given, its resolved runtime type is expected to equal the resolved
            // declared type.
            DebugUtil.Assert(item == null || itemType == type);

            Type = type;
            Operation = op;
            DBFunc = dbFunc;
            ID = id;
            Item = item;
            Expression = expression;
            MetaData = null;
            FinalItemPairs = null;
            PropertyChanges = null;

            // An ID is generated only when none was supplied and the operation is a batch insert,
            // update or delete, or a reference clean. For example, a BatchDelete built from a list
            // of items gets a new Guid, while an Insert built from an item keeps item.ID.
            if (ID == Guid.Empty && (IsBatchAdd || IsBatchUpdate || IsBatchDelete || IsCleanRef))
            {
                ID = Guid.NewGuid();
            }
        }

        public Type Type { get; }
        public TransactionOperation Operation { get; }
        private Func<IDatabaseContext, TransactionItemMetaDataCarrier, IEnumerable<PersistableObjectPair>> DBFunc { get; }

        public Guid ID { get; }
        public IPersistableObject Item { get; }
        private LambdaExpression Expression { get; }
        /// <summary>
        /// Stays null until Execute runs an update. The update checks treat null as no soft delete.
        /// </summary>
        private TransactionItemMetaDataCarrier MetaData { get; set; }

        public Dictionary<Guid, PersistableObjectPair> FinalItemPairs { get; private set; }

        public Expression<Func<IPersistableObject, IPersistableObject>> UpdateManyAction { get; }
        public List<PropertyChange> PropertyChanges { get; }

        public bool HasExpression => Expression != null;

        public bool IsBatch => Operation == TransactionOperation.BatchInsert
                               || Operation == TransactionOperation.BatchUpdate
                               || Operation == TransactionOperation.BatchDelete;

        public bool IsAdd => Operation == TransactionOperation.Insert;

        public bool IsBatchAdd => Operation == TransactionOperation.BatchInsert;

        /// <summary>
        /// The soft-delete flag lives in MetaData, so an update whose carrier reports a soft delete
        /// stops counting as an update after Execute.
        /// </summary>
        public bool IsUpdate => Operation == TransactionOperation.Update && (MetaData == null || !MetaData.UpdateCausedSoftDelete);

        public bool IsBatchUpdate => Operation == TransactionOperation.BatchUpdate && (MetaData == null || !MetaData.UpdateCausedSoftDelete);

        public bool IsDelete => Operation == TransactionOperation.Delete;

        public bool IsBatchDelete => Operation == TransactionOperation.BatchDelete;

        /// <summary>
        /// Checks whether this <see cref="TransactionItem"/> does cleaning of references.
        /// </summary>
        public bool IsCleanRef => Operation == TransactionOperation.CleanRef;

        public void Execute(IDatabaseContext context)
        {
            if (IsUpdate)
            {
                // Created before DBFunc is called, so update items pass a carrier to the function.
                // Every other operation passes null.
                MetaData = new TransactionItemMetaDataCarrier()
                {
                    UpdateCausedSoftDelete = false
                };
            }

            // Keyed by each returned item's ID. Duplicate IDs make ToDictionary throw, and the
            // previous pairs are discarded.
            FinalItemPairs = DBFunc(context, MetaData).ToDictionary(item => item.Item.ID, item => item);
        }
    }
}
