/*
 * Decides what the current user may see and do with repository objects. Filter and FilterSingle
 * drop objects that the user cannot read. With appendPrivileges, they also compute the user's
 * action bits and write them as strings into Privileges. Per-object results are cached in the
 * result cache under a context built from user ID and environment key, and only actions the cache
 * has not yet evaluated are sent to the rule engine. Service accounts, disabled users and the
 * no-access-control switch bypass all rule evaluation. The Allow methods each check one action,
 * and AllowUpdate checks both the incoming and the persisted item. The filtering methods are lazy
 * iterators, so evaluation and cache writes happen only as the result is enumerated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using User = Repository.Domain.Model.User;

namespace Repository.Core.Security
{
    internal class SecurityFilter : ISecurityFilter
    {
        private readonly Func<ICachingResourceObjectFetcher> _cachingResourceObjectFetcherProvider;
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly INodeConfig _nodeConfig;

        /// <summary>
        /// Holds the closed generic FilterSingle&lt;T&gt; method for each type, so the reflection
        /// lookup happens once per type.
        /// </summary>
        private readonly ConcurrentDictionary<Type, MethodInfo> _filterSingleMethodConcurrentDictionary = 
            new ConcurrentDictionary<Type, MethodInfo>();

        private readonly IUserContext _userContext;
        private readonly ISecurityFilterResultCache _securityFilterResultCache;

        public SecurityFilter(ISecurityRuleEngine securityRuleEngine, IUserContext userContext, 
            INodeConfig nodeConfig, ISecurityFilterResultCache securityFilterResultCache, 
            Func<ICachingResourceObjectFetcher> cachingResourceObjectFetcherProvider)
        {
            _securityRuleEngine = securityRuleEngine;
            _userContext = userContext;
            _nodeConfig = nodeConfig;
            _securityFilterResultCache = securityFilterResultCache;
            _cachingResourceObjectFetcherProvider = cachingResourceObjectFetcherProvider;
        }

        /// <summary>
        /// Wraps one object as a sequence, so single-object filtering reuses the sequence paths.
        /// </summary>
        private static IEnumerable<T> OneItemList<T>(T obj)
        {
            yield return obj;
        }

        public IRepositoryObject FilterSingleByType(Type type, IRepositoryObject obj, bool appendPrivileges = false,
            long privilegesFilter = 0xffffffffL)
        {
            // Invokes FilterSingle<T> with T set to type through reflection, so obj must be an
            // instance of that type for the call to succeed.
            return (IRepositoryObject)_filterSingleMethodConcurrentDictionary.GetOrAdd(type, methodInfo =>
                GetType().GetMethod(nameof(FilterSingle)).MakeGenericMethod(type))
                .Invoke(this, new object[] { obj, appendPrivileges, privilegesFilter });
        }

        public T FilterSingle<T>(T obj, bool appendPrivileges = false, long privilegesFilter = 0xffffffffL) where T:class, IRepositoryObject
        {
            return appendPrivileges ? FilterSingleWithPrivileges(obj, privilegesFilter) : FilterSingleWithoutPrivileges(obj);
        }

        private T FilterSingleWithoutPrivileges<T>(T obj) where T:class, IRepositoryObject
        {
            // A null input returns null without consulting the user. Otherwise the result is null
            // when the object is not readable.
            return obj == null ? null as T : FilterWithoutPrivileges(OneItemList(obj)).SingleOrDefault();
        }

        private T FilterSingleWithPrivileges<T>(T obj, long privilegesFilter) where T:class, IRepositoryObject
        {
            return obj == null ? null: FilterWithPrivileges(OneItemList(obj), privilegesFilter).SingleOrDefault();
        }

        public IEnumerable<T> Filter<T>(IEnumerable<T> objects, bool appendPrivileges = false, long privilegesFilter = 0xffffffffL) where T : IRepositoryObject
        {
            return appendPrivileges ? FilterWithPrivileges(objects, privilegesFilter) : FilterWithoutPrivileges(objects);
        }

        private IEnumerable<T> FilterWithoutPrivileges<T>(IEnumerable<T> objects) where T : IRepositoryObject
        {
            var user = _userContext.CurrentUser();
            // Bypassed users get the sequence back unchanged, and Privileges is left untouched.
            return BypassAccessControl(user) ? objects : FilterWithoutPrivileges(objects, _userContext.Environment(), user);
        }

        private IEnumerable<T> FilterWithoutPrivileges<T>(IEnumerable<T> objects, Environment environment, User user) where T : IRepositoryObject
        {
            // One parameters instance is reused, and its Resource is reassigned for each object.
            var parameters = new SecurityRuleEngineParameters(user, typeof(T), environment);
            var context = _securityFilterResultCache.GetContext(user.ID, environment.Key());
            var resourceObjectFetcher = ResourceObjectFetcherProvider();

            foreach (var o in objects)
            {
                SecurityFilterResults results = null;
                if (_securityFilterResultCache.CacheEnabled<T>())
                {
                    results = _securityFilterResultCache.GetResults<T>(o.ID, context);
                }

                parameters.Resource = o;
                // A cached decision is used only if Read was actually evaluated for this object.
                // Otherwise the engine is asked, and its answer is cached together with the
                // object's security-related entities.
                if (results != null && results.ReadActionEvaluated())
                {
                    if (results.IsReadable())
                    {
                        yield return o;
                    }
                }
                else
                {
                    var access = _securityRuleEngine.EvaluateAccess(parameters, SecurityActions.Read, false, resourceObjectFetcher);
                    if (_securityFilterResultCache.CacheEnabled<T>())
                    {
                        _securityFilterResultCache.CacheResult<T>(o.ID, context, SecurityActions.Read, access, o.GetSecurityRelatedEntities());
                    }

                    if (access)
                    {
                        // This path does not compute privileges, so any value left on a readable
                        // item is cleared.
                        if (o is AbstractRepositoryRootObject item)
                            item.Privileges = null;
                        yield return o;
                    }
                }
            }
        }

        private IEnumerable<T> FilterWithPrivileges<T>(IEnumerable<T> objects, long privilegesFilter) where T:IRepositoryObject
        {
            var user = _userContext.CurrentUser();
            return BypassAccessControl(user) ? ReturnObjectsWithFullPrivileges(objects, privilegesFilter) :
                FilterWithPrivileges(objects, user, _userContext.Environment(), privilegesFilter);
        }

        private IEnumerable<T> FilterWithPrivileges<T>(IEnumerable<T> objects, User user, Environment environment,
            long privilegesFilter) where T : IRepositoryObject
        {
            var context = _securityFilterResultCache.GetContext(user.ID, environment.Key());
            bool appendedReadEvaluation = false;
            long removeReadAccess = 0xffffffffL;
            // Read is always evaluated because visibility depends on it. If the caller did not
            // request it, Read is added to the filter and later masked out of the reported result.
            // Example: a request for Update only evaluates Read|Update, and a grant of both is
            // reported as Update alone.
            if ((privilegesFilter & (long)SecurityActions.Read) == 0)
            {
                appendedReadEvaluation = true;
                removeReadAccess &= ~(long)SecurityActions.Read;
                privilegesFilter |= (long)SecurityActions.Read;
            }
            // The list of applicable actions is computed once from the widened filter and copied
            // for each object, because each copy is pruned per object.
            var allowedActions = privilegesFilter.FilterActions<T>().ToList();
            var resourceObjectFetcher = ResourceObjectFetcherProvider();
            foreach (var o in objects)
            {
                long privilegesResult = 0;
                long evaluateResult = 0;
                var privilegesToEvaluate = privilegesFilter;
                var actionsToEvaluate = new List<SecurityActions>(allowedActions);
                SecurityFilterResults results = null;
                if (_securityFilterResultCache.CacheEnabled<T>())
                {
                    results = _securityFilterResultCache.GetResults<T>(o.ID, context);
                }
                // Starts from cached bits that were evaluated, granted and requested, all three at
                // once.
                privilegesResult = results == null? privilegesResult : privilegesResult | 
                    (results.EvaluatedActions & results.EvaluatedResults & privilegesFilter);
                // For a readable cached object, already evaluated actions are skipped. For a
                // cached unreadable object, nothing is evaluated and the object is dropped.
                // Without a cached Read result, every requested action is evaluated.
                if (results != null && results.ReadActionEvaluated())
                {
                    if (results.IsReadable())
                    {
                        privilegesToEvaluate = privilegesToEvaluate & ~results.EvaluatedActions;
                        results.EvaluatedActions.BitmaskToActions().ToArray()
                            .ForEach(r => actionsToEvaluate.Remove(r));
                    }
                    else
                    {
                        privilegesToEvaluate = 0;
                        actionsToEvaluate.Clear();
                    }
                }

                // The engine is called only when some actions remain. Example: with Read and
                // Update cached and Read|Update|Delete requested, only Delete is evaluated.
                if (actionsToEvaluate.Any())
                {
                    evaluateResult =
                        _securityRuleEngine.GetObjectRights(o, typeof(T), user, environment, false, privilegesToEvaluate,
                            false, resourceObjectFetcher);
                    if (_securityFilterResultCache.CacheEnabled<T>())
                    {
                        // Every evaluated action is cached with its outcome, so denials are
                        // remembered as well as grants.
                        var dictionary = new Dictionary<SecurityActions, bool>();
                        foreach (var action in actionsToEvaluate)
                        {
                            dictionary.Add(action, (evaluateResult & (long)action) != 0);
                        }

                        _securityFilterResultCache.CacheResult<T>(o.ID, context, dictionary, o.GetSecurityRelatedEntities());
                    }
                }
                
                if ((privilegesResult + evaluateResult) != 0 && ((privilegesResult + evaluateResult) & (long)SecurityActions.Read) != 0)
                {
                    // The object passes only if the Read bit is set. The reported privileges are
                    // the cached bits OR the fresh bits, and the cast requires the object to be an
                    // AbstractRepositoryRootObject.
                    var result = privilegesResult | evaluateResult;
                    if (appendedReadEvaluation)
                    {
                        result &= removeReadAccess;
                    }

                    ((AbstractRepositoryRootObject)(object)o).Privileges = result.BitmaskToStrings().ToArray();
                    yield return o;
                }
            }
        }

        private ICachingResourceObjectFetcher ResourceObjectFetcherProvider()
        {
            // A new caching fetcher is obtained for each filtering call when object caching is
            // enabled; otherwise null is passed to the engine.
            return _nodeConfig.RulesEngineObjectCaching ? _cachingResourceObjectFetcherProvider.Invoke() : null;
        }

        public bool PreviewCreatePrivilege(IRepositoryObject item)
        {
            var user = _userContext.CurrentUser();
            return BypassAccessControl(user) || _securityRuleEngine.EvaluateAccess(user, _userContext.Environment(), item, SecurityActions.Create, true);
        }

        public List<string> PreviewPrivileges(IRepositoryObject item, long privilegesFilter = 0xffffffffL)
        {
            var user = _userContext.CurrentUser();
            var environment = _userContext.Environment();
            long result;
            if (BypassAccessControl(user))
            {
                // Bypassed users get the environment's allowed actions masked by the filter, with
                // no rules evaluated.
                result = _securityRuleEngine.GetAllowedActions(item, environment) & privilegesFilter;
            }
            else
            {
                result = _securityRuleEngine.GetObjectRights(item, item.GetType(), user, environment, true, privilegesFilter);
            }
            
            return result.BitmaskToStrings().ToList();
        }

        public bool AllowRead(IRepositoryObject item)
        {
            return AllowAction(item, _userContext.CurrentUser(), SecurityActions.Read);
        }

        public bool AllowAdd(IRepositoryObject item)
        {
            return AllowAction(item, _userContext.CurrentUser(), SecurityActions.Create);
        }

        public bool AllowChangeOwner(IRepositoryObject item)
        {
            return AllowAction(item, _userContext.CurrentUser(), SecurityActions.ChangeOwner);
        }

        public bool AllowChangeRole(IRepositoryObject item)
        {
            return AllowAction(item, _userContext.CurrentUser(), SecurityActions.ChangeRole);
        }

        public bool AllowUpdate(IRepositoryObject item, IRepositoryObject persistedItem)
        {
            var user = _userContext.CurrentUser();
            if (BypassAccessControl(user))
            {
                return true;
            }

            bool allowUpdate;
            //In case the ownership changes, it is not sufficient to simply have write access for the changed instance but also for the 
            //persisted one. The permissions means that the user can change the ownership. It should be valid though to change both from A to B and from B to A
            if (item is IOwnedObject incomingObject && persistedItem is IOwnedObject persistedObject && incomingObject.Owner.ID != persistedObject.Owner.ID)
            {
                // The incoming owner ID is temporarily set to the persisted owner for the Update
                // check and restored right after it.
                var changedOwnerId = incomingObject.Owner.ID;
                incomingObject.Owner.ID = persistedObject.Owner.ID;

                allowUpdate = AllowAction(item, user, SecurityActions.Update);
                incomingObject.Owner.ID = changedOwnerId;
            }
            else
            {
                allowUpdate = AllowAction(item, user, SecurityActions.Update);
            }

            // Update must be allowed on both the incoming and the persisted item.
            return allowUpdate && AllowAction(persistedItem, user, SecurityActions.Update);
        }

        public bool AllowDelete<T>(T item) where T : class, IValidatable<T>, IRepositoryObject
        {
            return AllowAction(item, _userContext.CurrentUser(), SecurityActions.Delete);
        }

        public bool AllowAction(IRepositoryObject item, SecurityActions action)
        {
            return AllowAction(item, _userContext.CurrentUser(), action);
        }

        private bool AllowAction(IRepositoryObject item, User user, SecurityActions action)
        {
            // The bypass check short-circuits, so the engine is not called for bypassed users.
            return BypassAccessControl(user) || _securityRuleEngine.EvaluateAccess(user, _userContext.Environment(), item, action);
        }

        private IEnumerable<T> ReturnObjectsWithFullPrivileges<T>(IEnumerable<T> objects, long privilegesFilter) where T:IRepositoryObject
        {
            // Every object is yielded. Its privileges are the allowed actions masked by the
            // filter, and the cast requires an AbstractRepositoryRootObject.
            foreach (var o in objects)
            {
                var item = (IRepositoryObject)o;
                ((AbstractRepositoryRootObject)item).Privileges =
                    (_securityRuleEngine.GetAllowedActions(item, _userContext.Environment()) & privilegesFilter).BitmaskToStrings().ToArray();
                yield return o;
            }
        }

        private bool BypassAccessControl(User user)
        {
            // Any one of these three conditions skips rule evaluation entirely.
            return user.IsServiceAccount() || user.IsDisabledUser() || _nodeConfig.CommandLine.RuleEngineNoAccessControl;
        }
    }
}
