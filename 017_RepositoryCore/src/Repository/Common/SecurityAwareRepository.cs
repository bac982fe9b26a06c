/*
 * Runs repository and transaction calls inside a disposable security scope that either elevates
 * privileges or switches security off while the call runs. The private Security method picks the
 * scope: it elevates only when the ElevatedOrNoSecurity level is asked for and the system reports
 * a super user, and in every other case it disables security. Each RunWith... wrapper opens that
 * scope in a using block, so it is disposed when the call returns or throws. The typed CRUD
 * helpers get the model repository for T from the factory and call it inside one of these
 * wrappers. Identify and the two properties are the only public members that open no scope.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Autofac;
using Repository.Core.Security;
using Repository.Core.Util;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Model.Synchronization;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Repository.Common
{
    /// <summary>
    /// The class holds no per-call state. Each call opens its own scope and disposes it before
    /// returning. Of all the fields, only the reflection cache changes after construction.
    /// </summary>
    public class SecurityAwareRepository : ISecurityAwareRepository
    {
        /// <summary>
        /// Read by Security on every call, through HasSuperUser, to decide whether elevation is
        /// possible.
        /// </summary>
        private readonly ISystemInformation _systemInformation;
        /// <summary>
        /// Supplies the IDisposable scopes. Each one is disposed by the using block that requested
        /// it.
        /// </summary>
        private readonly IPrivileges _privileges;
        /// <summary>
        /// Source of the per-type model repositories used by every CRUD helper. It is also exposed
        /// through Factory.
        /// </summary>
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        /// <summary>
        /// Receives the action arrays and single actions for the transactional wrappers. The
        /// security scope is always opened around it.
        /// </summary>
        private readonly ITransactionUtility _transactionUtility;

        /// <summary>
        /// Stores the four collaborators as given. Nothing here checks them for null, so a null one
        /// fails only when a method first uses it.
        /// </summary>
        public SecurityAwareRepository(ISystemInformation systemInformation, IPrivileges privileges, IRepositoryFactoryFacade repositoryFactory,
            ITransactionUtility transactionUtility)
        {
            _systemInformation = systemInformation;
            _privileges = privileges;
            _repositoryFactory = repositoryFactory;
            _transactionUtility = transactionUtility;
        }

        /// <summary>
        /// Maps a runtime Type to the MethodInfo for GetScalarCopyWithoutSecurity. Every entry
        /// holds the same open generic method, and the generic instance is built anew on each call.
        /// </summary>
        private readonly ConcurrentDictionary<System.Type, MethodInfo> _getWithSecurityMethodDictionary = new ConcurrentDictionary<System.Type, MethodInfo>();

        /// <summary>
        /// Returns the injected system information itself, the same object Security consults.
        /// </summary>
        public ISystemInformation SystemInformation
        {
            get { return _systemInformation; }
        }

        /// <summary>
        /// Returns the injected factory itself, so callers reach the same repositories the helpers
        /// use.
        /// </summary>
        public IRepositoryFactoryFacade Factory
        {
            get { return _repositoryFactory; }
        }

        private IDisposable Security(SecurityLevel level)
        {
            IDisposable security;
            // Both conditions must hold. Without a super user there is nothing to elevate to, so
            // the weaker level degrades to disabling security.
            if (level == SecurityLevel.ElevatedOrNoSecurity && _systemInformation.HasSuperUser)
            {
                security = _privileges.ElevatePrivileges();
            }
            else
            {
                security = _privileges.DisableSecurity();
            }

            // The caller owns this scope and must dispose it. Every caller here does so through a
            // using block.
            return security;
        }

        /// <summary>
        /// The func runs only while the scope is open. Its result is read before Dispose, and an
        /// exception from func still disposes the scope on the way out.
        /// </summary>
        public TResult RunWithElevatedOrNoSecurity<TResult>(Func<TResult> func)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                return func(); // Execute code wrapped by the Security method
            }
        }

        /// <summary>
        /// Same as the zero-argument form, but passes arg through. Callers can then hand over a
        /// static lambda plus its input instead of capturing variables.
        /// </summary>
        public TResult RunWithElevatedOrNoSecurity<T, TResult>(Func<T, TResult> func, T arg)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                return func(arg); // Execute code wrapped by the Security method
            }
        }

        public TResult RunWithElevatedOrNoSecurity<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                return func(arg1, arg2); // Execute code wrapped by the Security method
            }
        }

        public TResult RunWithElevatedOrNoSecurity<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                return func(arg1, arg2, arg3); // Execute code wrapped by the Security method
            }
        }

        public TResult RunWithElevatedOrNoSecurity<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                return func(arg1, arg2, arg3, arg4); // Execute code wrapped by the Security method
            }
        }

        public TResult RunWithoutSecurity<TResult>(Func<TResult> func)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                return func(); // Execute code wrapped by the Security method
            }
        }

        public TResult RunWithoutSecurity<T, TResult>(Func<T, TResult> func, T arg)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                return func(arg); // Execute code wrapped by the Security method
            }
        }

        public TResult RunWithoutSecurity<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                return func(arg1, arg2); // Execute code wrapped by the Security method
            }
        }

        public TResult RunWithoutSecurity<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                return func(arg1, arg2, arg3); // Execute code wrapped by the Security method
            }
        }

        public TResult RunWithoutSecurity<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                return func(arg1, arg2, arg3, arg4); // Execute code wrapped by the Security method
            }
        }

        /// <summary>
        /// Action overload for work with no result. The scope is disposed even if the action
        /// throws.
        /// </summary>
        public void RunWithElevatedOrNoSecurity(Action action)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                action(); // Execute Action wrapped by the Security method
            }
        }

        public void RunWithoutSecurity(Action action)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                action(); // Execute Action wrapped by the Security method
            }
        }

        /// <summary>
        /// The security scope is opened before the transaction starts and disposed only after
        /// RunInTransaction returns. Commit or rollback inside it therefore still runs under the
        /// changed security.
        /// </summary>
        public void RunWithElevatedOrNoSecurityInTransaction(params Action[] actions)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                _transactionUtility.RunInTransaction(actions); //Execute Actions wrapped by Security and Transaction
            }
        }

        /// <summary>
        /// Like the elevated transactional form, but the whole transaction always runs with
        /// security disabled.
        /// </summary>
        public void RunWithoutSecurityInTransaction(params Action[] actions)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                _transactionUtility.RunInTransaction(actions); //Execute Actions wrapped by Security and Transaction
            }
        }

        /// <summary>
        /// The transactionObject is passed through unchanged. Only the security scope is added
        /// around the synchronization transaction.
        /// </summary>
        public void RunWithElevatedOrNoSecurityInSynchronizationTransaction(TransactionObject transactionObject, Action action)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                _transactionUtility.RunInSynchronizationTransaction(transactionObject, action);
            }
        }

        public void RunWithoutSecurityInSynchronizationTransaction(TransactionObject transactionObject, Action action)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                _transactionUtility.RunInSynchronizationTransaction(transactionObject, action);
            }
        }

        /// <summary>
        /// Wraps RunInServerNodeRegistrationTransaction the same way, with the action passed
        /// through as given.
        /// </summary>
        public void RunWithElevatedOrNoSecurityInServerNodeRegistrationTransaction(Action action)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                _transactionUtility.RunInServerNodeRegistrationTransaction(action);
            }
        }

        public void RunWithoutSecurityInServerNodeRegistrationTransaction(Action action)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                _transactionUtility.RunInServerNodeRegistrationTransaction(action);
            }
        }

        /// <summary>
        /// Same nesting as the other transactional wrappers: security outside, the separate
        /// transaction inside it.
        /// </summary>
        public void RunWithElevatedOrNoSecurityInSeparateTransaction(params Action[] actions)
        {
            using (Security(SecurityLevel.ElevatedOrNoSecurity))
            {
                _transactionUtility.RunInSeparateTransaction(actions); //Execute Actions wrapped by Security and Transaction
            }
        }

        public void RunWithoutSecurityInSeparateTransaction(params Action[] actions)
        {
            using (Security(SecurityLevel.NoSecurity))
            {
                _transactionUtility.RunInSeparateTransaction(actions); //Execute Actions wrapped by Security and Transaction
            }
        }

        /// <summary>
        /// Calls the repository directly, so identification runs under whatever security the caller
        /// already has in force.
        /// </summary>
        public void Identify<T>(T item) where T : class, IValidatable<T>, IRepositoryObject
        {
            _repositoryFactory.GetModelRepository<T>().Identify(item);
        }

        /// <summary>
        /// The lambda captures id, and the repository for T is fetched inside the scope. Both the
        /// lookup and the query run under the changed security.
        /// </summary>
        public bool ExistsByIDWithElevatedOrNoSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().ExistsByID(id)
            );
        }

        public bool ExistsByIDWithoutSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().ExistsByID(id)
            );
        }

        /// <summary>
        /// appendPrivileges is forwarded unchanged to the model repository's Get.
        /// </summary>
        public T GetWithElevatedOrNoSecurity<T>(Guid id, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().Get(id, appendPrivileges)
            );
        }

        public T GetWithoutSecurity<T>(Guid id, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().Get(id, appendPrivileges)
            );
        }

        /// <summary>
        /// GetWithoutSecurity disposes its scope before returning, so GetScalarCopy runs under the
        /// caller's own security. The cast throws InvalidCastException if T does not implement
        /// ICopyable&lt;T&gt;. A null item passes the cast, and the call on it then throws
        /// NullReferenceException.
        /// </summary>
        public T GetScalarCopyWithoutSecurity<T>(Guid id, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            var item = GetWithoutSecurity<T>(id, appendPrivileges);

            var scalarCopy = ((ICopyable<T>)item).GetScalarCopy();

            return scalarCopy;
        }

        /// <summary>
        /// Lets callers that hold only a Type reach the generic method. For example, typeof(Foo)
        /// closes it as GetScalarCopyWithoutSecurity&lt;Foo&gt;, which is then invoked with id and
        /// appendPrivileges boxed. Exceptions from the target arrive wrapped in
        /// TargetInvocationException. A type that breaks T's constraints makes MakeGenericMethod
        /// throw ArgumentException.
        /// </summary>
        public IRepositoryObject GetScalarCopyWithoutSecurityByType(Type type, Guid id, bool appendPrivileges = false)
        {
            // The lambda's parameter is the Type key, not a MethodInfo. The lookup is by name
            // alone, so adding a second public method with this name would make GetMethod throw
            // AmbiguousMatchException.
            var getWithoutSecurity = this._getWithSecurityMethodDictionary.GetOrAdd(type,
                methodInfo => this.GetType().GetMethod("GetScalarCopyWithoutSecurity"));

            // Since T is constrained to IRepositoryObject, the as-cast yields null only when the
            // invoked method returned null.
            return getWithoutSecurity
                .MakeGenericMethod(type)
                .Invoke(this, new object[] { id, appendPrivileges }) as IRepositoryObject;
        }

        /// <summary>
        /// Passing a lambda binds to this overload, since a lambda converts to
        /// Expression&lt;Func&lt;T, bool&gt;&gt;. The result comes from GetOrDefault, not Get.
        /// </summary>
        public T GetWithElevatedOrNoSecurity<T>(Expression<Func<T, bool>> predicate, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetOrDefault(predicate, appendPrivileges)
            );
        }

        /// <summary>
        /// Calling with no arguments binds here and forwards a null expression to GetOrDefault.
        /// That call binds to this overload and not to the Guid one, because that overload has a
        /// required id.
        /// </summary>
        public T GetWithElevatedOrNoSecurity<T>(Expression expression = null, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetOrDefault(expression, appendPrivileges)
            );
        }

        public T GetWithoutSecurity<T>(Expression<Func<T, bool>> predicate, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetOrDefault(predicate, appendPrivileges)
            );
        }

        public T GetWithoutSecurity<T>(Expression expression = null, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetOrDefault(expression, appendPrivileges)
            );
        }

        /// <summary>
        /// Unlike GetWithElevatedOrNoSecurity(Guid), this calls GetOrDefault(id) and has no
        /// appendPrivileges parameter.
        /// </summary>
        public T TryGetWithElevatedOrNoSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetOrDefault(id)
            );
        }

        public T TryGetWithoutSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetOrDefault(id)
            );
        }

        /// <summary>
        /// The predicate goes unchanged to GetCount. Counting runs entirely inside the scope.
        /// </summary>
        public int GetCountWithElevatedOrNoSecurity<T>(Expression<Func<T, bool>> predicate) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() => _repositoryFactory.GetModelRepository<T>().GetCount(predicate));
        }

        /// <summary>
        /// A null expression, the default, is passed through as null. GetCount decides what that
        /// means.
        /// </summary>
        public int GetCountWithElevatedOrNoSecurity<T>(Expression expression = null) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() => _repositoryFactory.GetModelRepository<T>().GetCount(expression));
        }

        public int GetCountWithoutSecurity<T>(Expression<Func<T, bool>> predicate) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() => _repositoryFactory.GetModelRepository<T>().GetCount(predicate));
        }

        public int GetCountWithoutSecurity<T>(Expression expression = null) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() => _repositoryFactory.GetModelRepository<T>().GetCount(expression));
        }

        /// <summary>
        /// Returns whatever sequence GetAll produces. The scope is disposed as soon as GetAll
        /// returns.
        /// </summary>
        public IEnumerable<T> GetAllWithElevatedOrNoSecurity<T>(Expression<Func<T, bool>> predicate, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetAll(predicate, appendPrivileges)
                );
        }

        /// <summary>
        /// Untyped-expression form. As with the count and get helpers, null is forwarded as is.
        /// </summary>
        public IEnumerable<T> GetAllWithElevatedOrNoSecurity<T>(Expression expression = null, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetAll(expression, appendPrivileges)
                );
        }

        public IEnumerable<T> GetAllWithoutSecurity<T>(Expression<Func<T, bool>> predicate, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetAll(predicate, appendPrivileges)
                );
        }

        public IEnumerable<T> GetAllWithoutSecurity<T>(Expression expression = null, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().GetAll(expression, appendPrivileges)
                );
        }

        /// <summary>
        /// The item is passed to Add as given. The returned object is whatever Add produces.
        /// </summary>
        public T AddWithElevatedOrNoSecurity<T>(T item, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().Add(item, appendPrivileges)
            );
        }

        public T AddWithoutSecurity<T>(T item, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().Add(item, appendPrivileges)
            );
        }

        /// <summary>
        /// Mirrors the Add helpers but calls Update. appendPrivileges is forwarded unchanged.
        /// </summary>
        public T UpdateWithElevatedOrNoSecurity<T>(T item, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().Update(item, appendPrivileges)
            );
        }

        public T UpdateWithoutSecurity<T>(T item, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().Update(item, appendPrivileges)
            );
        }

        /// <summary>
        /// The lambda binds to whichever wrapper overload matches Delete's return type. This method
        /// discards any result either way.
        /// </summary>
        public void DeleteWithElevatedOrNoSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject
        {
            RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().Delete(id)
            );
        }

        public void DeleteWithoutSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject
        {
            RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().Delete(id)
            );
        }

        /// <summary>
        /// The items sequence is handed over unchanged. Validation and persistence of each item are
        /// left to AddMany.
        /// </summary>
        public IEnumerable<T> AddManyWithElevatedOrNoSecurity<T>(IEnumerable<T> items, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().AddMany(items, appendPrivileges)
            );
        }

        public IEnumerable<T> AddManyWithoutSecurity<T>(IEnumerable<T> items, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().AddMany(items, appendPrivileges)
            );
        }

        /// <summary>
        /// Like the AddMany helpers, but calls UpdateMany inside the chosen scope.
        /// </summary>
        public IEnumerable<T> UpdateManyWithElevatedOrNoSecurity<T>(IEnumerable<T> items, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().UpdateMany(items, appendPrivileges)
            );
        }

        public IEnumerable<T> UpdateManyWithoutSecurity<T>(IEnumerable<T> items, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject
        {
            return RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().UpdateMany(items, appendPrivileges)
            );
        }

        /// <summary>
        /// The id list is passed by reference to DeleteMany inside the scope. This method neither
        /// copies nor checks it.
        /// </summary>
        public void DeleteManyWithElevatedOrNoSecurity<T>(IList<Guid> idList) where T : class, IValidatable<T>, IRepositoryObject
        {
            RunWithElevatedOrNoSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().DeleteMany(idList)
            );
        }

        public void DeleteManyWithoutSecurity<T>(IList<Guid> idList) where T : class, IValidatable<T>, IRepositoryObject
        {
            RunWithoutSecurity(() =>
                _repositoryFactory.GetModelRepository<T>().DeleteMany(idList)
            );
        }

        private enum SecurityLevel
        {
            NoSecurity,
            ElevatedOrNoSecurity
        }
    }
}
