/*
 * Generic repository for model objects of type T. Reads query the stored data through
 * ITransactionRepository, merge in items pending in the current transaction through
 * ITransactionUtility, and pass the result through ISecurityFilter. Get runs a hook sequence that
 * subclasses override to supply cached results or computed properties: PrepareVirtualProperties,
 * then PreGet, then ExecuteGet with SetVirtualProperties, then PostGet. Predicates that reference
 * virtual properties are run against all items and evaluated in memory once those properties are
 * set. AddMany checks and validates each item, reuses existing keyed objects instead of
 * duplicating them, and queues the rest for addition inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Comparers;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Repository.Common
{
    public partial class ModelRepository<T> : AbstractModelRepository, IModelRepository<T>
        where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
    {
        /// <summary>
        /// Default privilegesFilter for every read and add method, forwarded unchanged to
        /// SecurityFilter. Its value is 2^32 − 1, so all 32 low bits are set.
        /// </summary>
        private const long AllPrivileges = 4294967295L;

        /// <summary>
        /// Assigned in the constructor for subclasses; no method shown here reads it.
        /// </summary>
        protected readonly ICollector<T> _collector;
        private readonly IAssociatedRulesUtil _associatedRulesUtil;
        /// <summary>
        /// Used to read property references out of query expressions and to build the OR filters in
        /// ExecuteGetAllByMany.
        /// </summary>
        protected readonly IExpressionBuilder _expressionBuilder;
        /// <summary>
        /// Used once per item in AddMany, with ValidatorPersistenceOperation.Add, after
        /// PreAddValidation has run.
        /// </summary>
        private readonly IEntityValidator<T> _validator;

        public ModelRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<T> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<T> validator)
            : base(typeResolver, Facility.Repository, logManager)
        {
            // The constructor only stores its dependencies and does no I/O, so the hook methods
            // must not expect any data to be loaded yet.
            _collector = collector;
            RepositoryFactory = repositoryFactory;
            _associatedRulesUtil = associatedRulesUtil;
            _expressionBuilder = expressionBuilder;
            _validator = validator;
            TransactionUtility = transactionUtility;
            UserContext = userContext;
            Privileges = privileges;
            NodeConfig = nodeConfig;
            SecurityFilter = securityFilter;
            Repository = repository;
            // The audit logger uses the RepositoryAudit facility and the runtime type, so a
            // subclass logs under its own type. The general Log passed to the base uses
            // Facility.Repository.
            AuditLog = logManager.GetLogger(Facility.RepositoryAudit, GetType());
        }

        /// <summary>
        /// Loads every T with security disabled and hands the sequence to f; the bool that f
        /// returns is ignored. Security is disabled only inside the using block, so it also stays
        /// off while f enumerates the items.
        /// </summary>
        public void InitializeRepositoryCache(bool loadFromDatabase, Func<IEnumerable<T>, bool> f)
        {
            using (Privileges.DisableSecurity())
            {
                // loadFromDatabase = true calls InitialLoad with no predicate; false takes
                // Repository.All. Neither path merges transaction items, applies the security
                // filter, or sets virtual properties.
                var items = loadFromDatabase
                    ? LoadFullEntities(null)
                    : Repository.All<T>();
                f(items);
            }
        }

        /// <summary>
        /// A null expression loads everything. Otherwise the expression is converted to
        /// Expression&lt;Func&lt;T,bool&gt;&gt; with ToLambda&lt;T&gt;, and the cast throws if the
        /// result is not a predicate on T.
        /// </summary>
        private IEnumerable<T> LoadFullEntities(Expression expression)
        {
            if (expression != null)
            {
                var predicate = (Expression<Func<T, bool>>)expression.ToLambda<T>();
                return Repository.InitialLoad(predicate);
            }

            return Repository.InitialLoad<T>(null);
        }

        /// <summary>
        /// Hook that runs before a batch of SetVirtualProperties calls, for example to load data
        /// shared by those calls. The base class does nothing here.
        /// </summary>
        protected virtual void PrepareVirtualProperties()
        {
        }

        /// <summary>
        /// Hook that computes virtual properties for one item and returns the item to use in its
        /// place. The base class returns the item unchanged.
        /// </summary>
        protected virtual T SetVirtualProperties(T item)
        {
            return item;
        }

        protected ITransactionRepository Repository { get; private set; }
        protected IRepositoryFactoryFacade RepositoryFactory { get; private set; }
        protected IUserContext UserContext { get; private set; }
        protected IPrivileges Privileges { get; private set; }
        protected ITransactionUtility TransactionUtility { get; private set; }
        /// <summary>
        /// Unlike the other dependencies, this setter is protected, so a subclass can replace the
        /// filter used by every read and add path.
        /// </summary>
        protected ISecurityFilter SecurityFilter { get; set; }
        protected INodeConfig NodeConfig { get; private set; }
        private IQSLog AuditLog { get; set; }

        /// <summary>
        /// A null item is reported as a PersistenceFailedException, not an ArgumentNullException.
        /// AddMany later requires both a non-empty ID and IdentifiedInternally, so items must go
        /// through this method first.
        /// </summary>
        public void Identify(T item)
        {
            if (item == null)
            {
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_identify_item_is_null);
            }

            item.Identify();
        }

        /// <summary>
        /// Checks the store only; items that exist only in the current transaction are not
        /// consulted, and no security filtering is applied. Any exception is logged and rethrown
        /// unchanged.
        /// </summary>
        public override bool ExistsByID(Guid id)
        {
            try
            {
                return Repository.ExistsById<T>(id);
            }
            catch (Exception exception)
            {
                Log.Error(exception: exception, message: "Unexpected error in ExistsByID");
                throw;
            }
        }

        public T GetOrDefault(Expression<Func<T, bool>> predicate,
            bool appendPrivileges = false,
            long privilegesFilter = AllPrivileges,
            params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            // Runs the full GetAll pipeline and takes the first item that survives security
            // filtering. Because the sequence is lazy, only the items up to the first match are
            // enumerated.
            return GetAll(predicate, appendPrivileges, privilegesFilter, forceLoadReferenceProperties).FirstOrDefault();
        }

        public T GetOrDefault(Expression expression = null, bool appendPrivileges = false,
            long privilegesFilter = AllPrivileges,
            params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            return GetAll(expression, appendPrivileges, privilegesFilter, forceLoadReferenceProperties).FirstOrDefault();
        }

        /// <summary>
        /// Turns every failure of Get into null: an empty id, a missing item, a forbidden item and
        /// a persistence error all give the same result.
        /// </summary>
        public T GetOrDefault(Guid id)
        {
            try
            {
                return Get(id);
            }
            catch
            {
                return null;
            }
        }

        public override IRepositoryObject GetBase(Guid id, bool appendPrivileges = false)
        {
            // Goes through Get, so the same missing and forbidden exceptions apply, and returns
            // the ToMutable form of the item.
            return Get(id, appendPrivileges).ToMutable();
        }

        public T Get(Guid id, bool appendPrivileges = false, long privilegesFilter = AllPrivileges)
        {
            // Guid.Empty is rejected as a validation error before any hook runs. The BrokenRule is
            // attached to a new T instance.
            if (id == Guid.Empty)
            {
                throw new ValidationFailedException(new IBrokenRule[] {
                    new BrokenRule(new T(), () => QRS.repository_core_repository_common_modelrepository_get_id_missing)
                });
            }

            // Prepared before PreGet even though a PreGet hit skips SetVirtualProperties.
            PrepareVirtualProperties();

            var item = PreGet(id, appendPrivileges, privilegesFilter);
            // A non-null PreGet result skips the store lookup and SetVirtualProperties entirely.
            // Only PostGet runs on it.
            if (item == null)
            {
                item = SetVirtualProperties(ExecuteGet(id, appendPrivileges, privilegesFilter));
            }

            return PostGet(item);
        }

        /// <summary>
        /// Override point for a lookup that can answer before ExecuteGet, such as a cache; null
        /// means not found there. AddMany also calls it to swap returned items.
        /// </summary>
        protected virtual T PreGet(Guid id, bool appendPrivileges, long privilegesFilter)
        {
            return null;
        }

        protected virtual T ExecuteGet(Guid id, bool appendPrivileges, long privilegesFilter)
        {
            try
            {
                T item = null;
                // Pending transaction items take precedence, so an item added or changed in the
                // current transaction is visible before it is stored.
                if (TransactionUtility.IsInTransaction)
                {
                    item = TransactionUtility.FindItem<T>(id);
                }

                if (item == null)
                {
                    item = Repository.Single<T>(id);
                }

                if (item == null)
                {
                    // Missing and forbidden items are told apart: not found in either place gives
                    // EntityNotFoundException, while found but rejected by the security filter
                    // gives SecurityException.
                    throw new EntityNotFoundException(new IBrokenRule[] {
                        new BrokenRule(new T(), () => QRS.repository_core_repository_common_modelrepository_get_item_missing)
                    });
                }


                // check that user has read privileges
                item = SecurityFilter.FilterSingle(item, appendPrivileges, privilegesFilter);

                if (item == null)
                {
                    throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
                }
                
                return item;
            }
            catch (Exception exception) when (exception.IsNot<BackendException>())
            {
                Log.Error(exception: exception, message: "Unexpected error in ExecuteGet");
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_get_failed, exception);
            }
        }

        /// <summary>
        /// Hook applied to every result of Get, whether it came from PreGet or from the store, and
        /// to each item AddMany returns.
        /// </summary>
        protected virtual T PostGet(T item)
        {
            return item;
        }

        public override List<IRepositoryObject> GetAllBase()
        {
            // Uses all defaults: no filter, no appended privileges, AllPrivileges. The list is
            // materialised, so every item is read and security filtered at once.
            return GetAll().Cast<IRepositoryObject>().ToList();
        }

        public IEnumerable<T> GetAll(Expression<Func<T, bool>> predicate, bool appendPrivileges = false,
            long privilegesFilter = AllPrivileges, params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            return GetAll(expression: predicate, appendPrivileges: appendPrivileges, privilegesFilter: privilegesFilter, forceLoadReferenceProperties: forceLoadReferenceProperties);
        }


        /// <summary>
        /// Public entry point for callers that need queryModifier, for example paging or ordering.
        /// It bypasses ExecuteGetAll, so overrides of ExecuteGetAll do not see these calls.
        /// </summary>
        public IEnumerable<T> InnerGetAll(Expression expression, bool appendPrivileges, long privilegesFilter,
            Func<IQueryable<T>, IQueryable<T>> queryModifier, bool setVirtualProperties = true, params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            return ExecuteInnerGetAll(expression, appendPrivileges, privilegesFilter, setVirtualProperties, queryModifier, forceLoadReferenceProperties);
        }

        public IEnumerable<T> GetAll(Expression expression = null, bool appendPrivileges = false,
            long privilegesFilter = AllPrivileges, params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            // Virtual properties are always set on this path; ExecuteGetCount passes false instead
            // to skip that work.
            return ExecuteGetAll(expression, appendPrivileges, privilegesFilter, true, forceLoadReferenceProperties);
        }

        protected virtual IEnumerable<T> ExecuteGetAll(Expression expression, bool appendPrivileges, long privilegesFilter, bool setVirtualProperties, params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            return ExecuteInnerGetAll(expression, appendPrivileges, privilegesFilter, setVirtualProperties, null, forceLoadReferenceProperties);
        }

        protected virtual IEnumerable<T> ExecuteInnerGetAll(Expression expression, bool appendPrivileges, long privilegesFilter,
            bool setVirtualProperties, Func<IQueryable<T>, IQueryable<T>> queryModifier, params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            try
            {
                IEnumerable<T> transactionResult = null;
                Expression<Func<T, bool>> predicate = null;
                // Checked first because it decides whether the predicate can go to the store. A
                // predicate naming a virtual property is unknown to the store, so all items are
                // loaded and filtered later in memory.
                var expressionContainsVirtualProperties = CheckExpressionForVirtualProperties(expression);
                if (expression != null)
                {
                    predicate = (Expression<Func<T, bool>>)expression.ToLambda<T>();
                }

                // The store query is narrowed only when the predicate uses stored properties
                // alone.
                var queryable = predicate != null && !expressionContainsVirtualProperties
                    ? Repository.Find(predicate, forceLoadReferenceProperties)
                    : Repository.All(forceLoadReferenceProperties);

                if (TransactionUtility.IsInTransaction)
                {
                    // The transaction lookup always uses the predicate when there is one, even if
                    // it names virtual properties, and gets no forceLoadReferenceProperties.
                    transactionResult = predicate != null
                        ? TransactionUtility.FindItems(predicate)
                        : TransactionUtility.FindItems<T>();
                }

                if (queryModifier != null)
                {
                    // The store query is materialised first, so queryModifier runs in memory over
                    // the loaded items. It is not applied to the transaction items unioned
                    // afterwards.
                    queryable = queryable.ToList().AsQueryable();
                    queryable = queryModifier(queryable);
                }

                if (transactionResult != null)
                {
                    // Union yields its first sequence first and drops later items with the same
                    // ID. So when a pending transaction item and a stored item share an ID, the
                    // transaction copy wins. The result then comes from this in-memory union.
                    queryable = transactionResult.Union<T>(queryable, IDObjectEqualityComparer.Instance).AsQueryable();
                }

                // The Select and Where calls added in PostProcessItems are deferred, so
                // SetVirtualProperties and the compiled predicate run when the caller enumerates,
                // outside this try block.
                return PostProcessItems(queryable, predicate, setVirtualProperties, expressionContainsVirtualProperties, appendPrivileges, privilegesFilter);
            }
            catch (Exception exception) when (exception.IsNot<BackendException>())
            {
                Log.Error(exception: exception, message: "Unexpected error in ExecuteGetAll");
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_getall_failed, exception);
            }
        }

        private IEnumerable<T> PostProcessItems(IEnumerable<T> items, Expression<Func<T, bool>> predicate, bool setVirtualProperties,
            bool expressionContainsVirtualProperties, bool appendPrivileges, long privilegesFilter)
        {
            // Only here is predicate applied in memory, after SetVirtualProperties has filled the
            // virtual properties it reads. When this branch runs, the store returned all items.
            if (expressionContainsVirtualProperties)
            {
                PrepareVirtualProperties();
                items = items.Select(SetVirtualProperties).Where(predicate.Compile());
            }

            // Security filtering runs after the virtual-property predicate but before virtual
            // properties are set in the ordinary case. Filtered-out items therefore never reach
            // SetVirtualProperties in that case.
            items = SecurityFilter.Filter(items, appendPrivileges, privilegesFilter);

            // Skipped when the first branch already set virtual properties, so no item is
            // processed twice. The non-short-circuit & evaluates both operands, which have no side
            // effects.
            if (!expressionContainsVirtualProperties & setVirtualProperties)
            {
                PrepareVirtualProperties();
                items = items.Select(SetVirtualProperties);
            }

            return items;
        }
        
        /// <summary>
        /// Returns true if the expression names any property listed in
        /// ModelRegistry.VirtualProperties, and false for a null expression.
        /// </summary>
        private bool CheckExpressionForVirtualProperties(Expression expression)
        {
            if (expression == null)
            {
                return false;
            }

            try
            {
                var propertyReferences = _expressionBuilder.GetPropertyReferences(expression);
                return propertyReferences != null &&
                       propertyReferences.Any(ModelRegistry.VirtualProperties.Contains);
            }
            catch (Exception ex)
            {
                // only debug, corner cases
                DebugUtil.Fail("Failed to get property references for expression; consider extending expression support ExpressionBuilder.GetPropertyReferences", ex.ToString());
                Log.Debug("Failed to get property references for expression", ex);
                
                // When property references cannot be read, the expression is treated as virtual.
                // It then runs in memory over all items instead of failing the query.
                return true;
            }
        }

        /// <summary>
        /// Virtual properties are set after ExecuteGetAllByIdList has already filtered for
        /// security, and the list is materialised here.
        /// </summary>
        public IList<T> GetAllByIdList(IList<Guid> idList, bool appendPrivileges = false, long privilegesFilter = AllPrivileges)
        {
            PrepareVirtualProperties();

            return ExecuteGetAllByIdList(idList, appendPrivileges, privilegesFilter)
                .Select(SetVirtualProperties)
                .ToList();
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification="False positive; https://developercommunity.visualstudio.com/content/problem/157003/ca2202-false-posititive-with-try-catch-with-filter.html")]
        protected virtual IEnumerable<T> ExecuteGetAllByIdList(IList<Guid> idList, bool appendPrivileges, long privilegesFilter)
        {
            try
            {
                IList<T> items = new List<T>();

                if (idList != null)
                {
                    // Each id is looked up separately, in the transaction first and then in the
                    // store. Ids found in neither place are skipped silently, and duplicate ids
                    // produce duplicate items. Order follows idList.
                    foreach (Guid guid in idList)
                    {
                        T item = null;
                        if (TransactionUtility.IsInTransaction)
                        {
                            item = TransactionUtility.FindItem<T>(guid);
                        }

                        if (item == null)
                        {
                            item = Repository.Single<T>(guid);
                        }

                        if (item != null)
                        {
                            items.Add(item);
                        }
                    }
                }
                else
                {
                    // A null idList means every stored item. Pending transaction items are not
                    // merged on this path.
                    items.AddRange(Repository.All<T>());
                }

                // check that user has read privileges
                return SecurityFilter.Filter(items, appendPrivileges, privilegesFilter);
            }
            catch (Exception exception) when (exception.IsNot<BackendException>())
            {
                Log.Error(exception: exception, message: "Unexpected error in ExecuteGetAllByIdList");
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_getall_failed, exception);
            }
        }

        public IList<T> ApplySecurityFilter(IList<T> objectList, long privilegesFilter = AllPrivileges)
        {
            // Always appends privileges to the items that pass, unlike the read methods whose
            // default is false.
            return SecurityFilter.Filter(objectList, appendPrivileges: true, privilegesFilter: privilegesFilter).ToList();
        }

        public IEnumerable<T> GetAllByMany<TKey>(Expression<Func<T, TKey>> propertySelector, IEnumerable<TKey> keys, params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            // The result is lazy: SetVirtualProperties runs as the caller enumerates, after
            // security filtering inside ExecuteGetAllByMany.
            PrepareVirtualProperties();

            return ExecuteGetAllByMany(propertySelector, keys, forceLoadReferenceProperties)
                .Select(SetVirtualProperties);
        }


        protected virtual IEnumerable<T> ExecuteGetAllByMany<TKey>(Expression<Func<T, TKey>> propertySelector, IEnumerable<TKey> keys, params Expression<Func<T, object>>[] forceLoadReferenceProperties)
        {
            try
            {
                IEnumerable<T> transactionResult = null;
                if (TransactionUtility.IsInTransaction)
                {
                    transactionResult = TransactionUtility.FindItemsByMany(propertySelector, keys);
                }

                // Starts empty, so null or empty keys return only what the transaction lookup
                // finds.
                IEnumerable<T> queryable = Enumerable.Empty<T>();

                if (keys != null)
                {
                    TKey[] keyArray = keys.ToArray();
                    if (keyArray.Length > 0)
                    {
                        var propertyName = propertySelector.GetMemberName();
                        // Keys are queried in chunks of 150, each chunk becoming one OR of
                        // equality tests on the selected property using the Lower case comparator.
                        // For example, 320 keys give chunks of 150, 150 and 20, so three Find
                        // calls are concatenated.
                        queryable = keyArray.Chunk(150)
                            .Select(keyChunk => _expressionBuilder.MakeConditionalExpression<T>(
                                    ConditionalOperator.Or,
                                    ComparisonOperator.Eq,
                                    CaseComparator.Lower,
                                    keyChunk.Select(key => new PropertyValuePair(propertyName, key)).ToArray())
                            )
                            .Aggregate(queryable, (current, findExp) => current.Concat(Repository.Find((Expression<Func<T, bool>>)ExpressionBuilder.ToLambda(typeof(T), findExp), forceLoadReferenceProperties)));
                    }
                }

                if (transactionResult != null)
                {
                    // As in ExecuteInnerGetAll, transaction items come first, so they win over
                    // stored items with the same ID.
                    queryable = transactionResult.Union<T>(queryable, IDObjectEqualityComparer.Instance).AsQueryable();
                }

                // check that user has read privileges
                return SecurityFilter.Filter(queryable);
            }
            catch (Exception exception) when (exception.IsNot<BackendException>())
            {
                Log.Error(exception: exception, message: "Unexpected error in ExecuteGetAllByMany");
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_getallbymany_failed, exception);
            }
        }

        public int GetCount(Expression<Func<T, bool>> predicate)
        {
            return GetCount(expression: predicate);
        }

        public int GetCount(Expression expression = null)
        {
            return ExecuteGetCount(expression);
        }

        protected virtual int ExecuteGetCount(Expression expression = null)
        {
            try
            {
                // Counts through the full read path with setVirtualProperties false. The count
                // therefore includes pending transaction items, drops what the security filter
                // removes, and evaluates virtual-property predicates in memory.
                return ExecuteGetAll(expression, false, AllPrivileges, false).Count();
            }
            catch (Exception exception) when (exception.IsNot<BackendException>())
            {
                Log.Error(exception: exception, message: "Unexpected error in ExecuteGetCount");
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_getcount_failed, exception);
            }
        }

        public T Add(T item, bool appendPrivileges = false, long privilegesFilter = AllPrivileges)
        {
            // A single add goes through AddMany. FirstOrDefault forces only the first element of
            // AddMany's lazy result.
            return AddMany(new[] { item }, appendPrivileges, privilegesFilter).FirstOrDefault();
        }

        /// <summary>
        /// items is enumerated several times: by Any, by the checking loop and by ToList. It should
        /// therefore be a materialised collection that yields the same items each time.
        /// </summary>
        public IEnumerable<T> AddMany(IEnumerable<T> items, bool appendPrivileges = false, long privilegesFilter = AllPrivileges)
        {
            if (!items.Any())
            {
                return new List<T>();
            }

            List<T> outPutList = new List<T>();
            List<T> addedItemList = new List<T>();

            foreach (var item in items)
            {
                var internalItem = item;
                // The ID must be set beforehand, normally through Identify. Both this failure and
                // the next throw a bare Exception after logging.
                if (internalItem.ID == Guid.Empty)
                {
                    DebugUtil.Assert(assertion: false, message: $"[ModelRepository<{typeof(T).Name}>] Add: item.ID == Guid.Empty".AsInvariant());
                    Log.Error("FATAL: ID is empty for Add call");
                    throw new Exception();
                }

                if (!internalItem.IdentifiedInternally)
                {
                    DebugUtil.Assert(assertion: false, message: $"[ModelRepository<{typeof(T).Name}>] Add: !item.IdentifiedInternally".AsInvariant());
                    Log.Error("FATAL: item not identified internally for Add call");
                    throw new Exception();
                }

                // Owned objects get the current real user as owner before validation; an anonymous
                // user gets a SecurityException.
                if (internalItem is IOwnedObject ownedObject)
                {
                    var currentUser = UserContext.CurrentRealUser();
                    if (currentUser.IsAnonymous()) throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
                    ownedObject.Owner = currentUser;
                }

                // The item that PreAddValidation returns is what the validator sees. The later
                // steps work from items.ToList() instead.
                internalItem = PreAddValidation(internalItem);

                if (!_validator.ValidatePersistence(internalItem, ValidatorPersistenceOperation.Add, out var brokenRule))
                {
                    throw new ValidationFailedException(brokenRule);
                }
            }

            List<T> notPersistList = null;
            try
            {
                notPersistList = items.ToList();
                // PreAddMany may replace the list through ref. Returning true sends the items
                // through InternalExecuteAddMany to be stored; false puts them in addedItemList,
                // which skips storage but still gets virtual properties and PostAddMany.
                if (PreAddMany(ref notPersistList))
                {
                    outPutList.AddRange(notPersistList);
                }
                else
                {
                    addedItemList.AddRange(notPersistList);
                }

                outPutList = InternalExecuteAddMany(outPutList, appendPrivileges, privilegesFilter).ToList();

                PrepareVirtualProperties();

                // Union here has no comparer, so reference equality or T's own Equals removes
                // duplicates between the two lists.
                notPersistList = outPutList.Union(addedItemList).Select(SetVirtualProperties).ToList();

                // PostAddMany receives the IDs in the same order as the items.
                notPersistList = PostAddMany(notPersistList.Select(item => item.ID).ToList(), notPersistList, appendPrivileges, privilegesFilter).ToList();
            }
            finally
            {
                try
                {
                    // AddFinally runs on each item in the last value of notPersistList even when
                    // an earlier step threw, and any exception from it is discarded so the
                    // original exception is not masked.
                    notPersistList?.ForEach(AddFinally);
                }
                catch { }
            }

            // Deferred: for each item, PreGet runs when the caller enumerates and may supply a
            // replacement copy; PostGet is then applied either way.
            return notPersistList.Select(item => PostGet(PreGet(item.ID, appendPrivileges, privilegesFilter) ?? item));
        }
        
        /// <summary>
        /// Default is true: all items go on to be stored.
        /// </summary>
        protected virtual bool PreAddMany(ref List<T> items)
        {
            return true;
        }
        
        private IEnumerable<T> InternalExecuteAddMany(IEnumerable<T> items, bool appendPrivileges, long privilegesFilter)
        {
            var internalItems = items.ToList();
            List<T> outPutItems = new List<T>();
            if (!internalItems.Any()) return outPutItems;

            try
            {
                // Walks backwards so that Remove on an item already visited cannot shift the index
                // of an item not yet visited.
                for (int i = internalItems.Count - 1; i >= 0; i--)
                {
                    var item = internalItems[i];
                    // Outside ServerNodeRegistration transactions, a keyed object whose key
                    // already matches an existing item is not added again. The existing item is
                    // returned in its place if the caller may read it.
                    if (TransactionUtility.CurrentTransactionType != TransactionType.ServerNodeRegistration && item is IKeyedObject<T> keyedObject)
                    {
                        T outItem;
                        using (Privileges.DisableSecurity())
                        {
                            // be sure to get object not depending on security  
                            var expression = keyedObject.GetKeyExpression();
                            outItem = GetOrDefault(expression);
                        }

                        if (outItem != null)
                        {
                            if (SecurityFilter.FilterSingle(outItem) != null)
                            {
                                outPutItems.Add(outItem);
                                internalItems.Remove(item);
                            }
                            else
                            {
                                // An existing match the caller cannot see causes a failure instead
                                // of a duplicate. This exception is caught below and wrapped with
                                // the add_failed message.
                                throw new PersistenceFailedException(() => "Object not created or returned due to unicity violation and security filtering.");
                            }
                        }

                    }
                }

                // Only items with no existing key match get here.
                ExecuteAddMany(internalItems);
            }
            catch (PersistenceFailedException persistenceFailedException)
            {
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_add_failed, persistenceFailedException);
            }
            catch (Exception exception)
            {
                Log.Error(exception: exception, message: "Unexpected error in ExecuteAdd");
                throw;
            }

            // Reused existing items come first, then the newly queued ones, and the combined set
            // is filtered with the caller's privilege arguments.
            return SecurityFilter.Filter(outPutItems.Union(internalItems), appendPrivileges, privilegesFilter);
        }

        protected virtual void ExecuteAddMany(List<T> items)
        {
            // An empty list opens no transaction. Otherwise the items are only queued through
            // QueueAddMany inside RunInTransaction.
            if (items.Any())
            {
                TransactionUtility.RunInTransaction(() => TransactionUtility.QueueAddMany(items));
            }
        }
    }
}
