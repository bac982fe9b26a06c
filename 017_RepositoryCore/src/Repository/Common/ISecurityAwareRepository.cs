/*
 * Declares a repository facade whose operations mostly come in pairs: an ElevatedOrNoSecurity form
 * and a WithoutSecurity form with identical parameters. They cover delegate execution,
 * transactions, existence checks, reads, counts, and single or batch writes. Generic entity
 * members require T to be a class implementing IValidatable<T> and IRepositoryObject. Factory and
 * SystemInformation expose collaborators, while Identify and GetScalarCopyWithoutSecurityByType
 * have no paired form.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Model.Synchronization;
using Repository.Domain.Validation;

namespace Repository.Core.Repository.Common
{
    public interface ISecurityAwareRepository
    {
        IRepositoryFactoryFacade Factory { get; }

        ISystemInformation SystemInformation { get; }

        /// <summary>
        /// The Func overloads take zero to four arguments passed separately from the delegate and
        /// return its result, so type parameters are inferred from both; e.g. passing a
        /// Func&lt;Guid, bool&gt; and a Guid binds T to Guid and TResult to bool.
        /// </summary>
        TResult RunWithElevatedOrNoSecurity<TResult>(Func<TResult> func);
        TResult RunWithElevatedOrNoSecurity<T, TResult>(Func<T, TResult> func, T arg);
        TResult RunWithElevatedOrNoSecurity<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4);
        TResult RunWithElevatedOrNoSecurity<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3);
        TResult RunWithElevatedOrNoSecurity<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2);

        /// <summary>
        /// Mirrors the set above overload for overload, so a call can switch forms without changing
        /// its arguments.
        /// </summary>
        TResult RunWithoutSecurity<TResult>(Func<TResult> func);
        TResult RunWithoutSecurity<T, TResult>(Func<T, TResult> func, T arg);
        TResult RunWithoutSecurity<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4);
        TResult RunWithoutSecurity<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3);
        TResult RunWithoutSecurity<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2);

        void RunWithElevatedOrNoSecurity(Action action);
        void RunWithoutSecurity(Action action);

        /// <summary>
        /// The plain and Separate forms take params Action[], so any number of actions, including
        /// none, can be passed. The Synchronization form needs a TransactionObject and one action,
        /// and the ServerNodeRegistration form takes one action.
        /// </summary>
        void RunWithElevatedOrNoSecurityInTransaction(params Action[] actions);
        void RunWithoutSecurityInTransaction(params Action[] actions);

        void RunWithElevatedOrNoSecurityInSynchronizationTransaction(TransactionObject transactionObject, Action action);
        void RunWithoutSecurityInSynchronizationTransaction(TransactionObject transactionObject, Action action);
        void RunWithElevatedOrNoSecurityInServerNodeRegistrationTransaction(Action action);
        void RunWithoutSecurityInServerNodeRegistrationTransaction(Action action);

        void RunWithElevatedOrNoSecurityInSeparateTransaction(params Action[] actions);
        void RunWithoutSecurityInSeparateTransaction(params Action[] actions);

        /// <summary>
        /// Takes the item itself rather than an ID and returns nothing.
        /// </summary>
        void Identify<T>(T item)
            where T : class, IValidatable<T>, IRepositoryObject;

        bool ExistsByIDWithElevatedOrNoSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject;
        bool ExistsByIDWithoutSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject;

        /// <summary>
        /// Wherever appendPrivileges appears it defaults to false; TryGet, ExistsByID, GetCount,
        /// Delete and DeleteMany do not take it.
        /// </summary>
        T GetWithElevatedOrNoSecurity<T>(Guid id, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;
        T GetWithoutSecurity<T>(Guid id, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;
        /// <summary>
        /// Non-generic read by runtime Type returning IRepositoryObject, for callers holding only a
        /// Type.
        /// </summary>
        IRepositoryObject GetScalarCopyWithoutSecurityByType(Type type, Guid id, bool appendPrivileges = false);

        T GetWithElevatedOrNoSecurity<T>(Expression<Func<T, bool>> predicate, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        /// <summary>
        /// Between the two Get overloads, a lambda can bind only to the Expression&lt;Func&lt;T,
        /// bool&gt;&gt; form. A call with no arguments binds here because this parameter is
        /// optional, and a null literal binds to the predicate form as the more specific type.
        /// </summary>
        T GetWithElevatedOrNoSecurity<T>(Expression expression = null, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        T GetWithoutSecurity<T>(Expression<Func<T, bool>> predicate, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        T GetWithoutSecurity<T>(Expression expression = null, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        T TryGetWithElevatedOrNoSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject;
        T TryGetWithoutSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject;

        /// <summary>
        /// Count overloads split the same way: no arguments selects the untyped Expression form, a
        /// lambda the predicate form.
        /// </summary>
        int GetCountWithElevatedOrNoSecurity<T>(Expression expression = null) where T : class, IValidatable<T>, IRepositoryObject;

        int GetCountWithElevatedOrNoSecurity<T>(Expression<Func<T, bool>> predicate) where T : class, IValidatable<T>, IRepositoryObject;


        int GetCountWithoutSecurity<T>(Expression expression = null) where T : class, IValidatable<T>, IRepositoryObject;

        int GetCountWithoutSecurity<T>(Expression<Func<T, bool>> predicate) where T : class, IValidatable<T>, IRepositoryObject;

        /// <summary>
        /// Returns IEnumerable&lt;T&gt;, not IQueryable&lt;T&gt;, so LINQ operators applied to the
        /// result resolve to LINQ to Objects.
        /// </summary>
        IEnumerable<T> GetAllWithElevatedOrNoSecurity<T>(Expression expression = null, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        IEnumerable<T> GetAllWithElevatedOrNoSecurity<T>(Expression<Func<T, bool>> predicate, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        IEnumerable<T> GetAllWithoutSecurity<T>(Expression expression = null, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;
        IEnumerable<T> GetAllWithoutSecurity<T>(Expression<Func<T, bool>> predicate, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        /// <summary>
        /// Add and Update take and return T, while Delete takes only a Guid and returns nothing.
        /// </summary>
        T AddWithElevatedOrNoSecurity<T>(T item, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        T AddWithoutSecurity<T>(T item, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        T UpdateWithElevatedOrNoSecurity<T>(T item, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        T UpdateWithoutSecurity<T>(T item, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        void DeleteWithElevatedOrNoSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject;

        void DeleteWithoutSecurity<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject;

        /// <summary>
        /// Batch adds and updates take and return IEnumerable&lt;T&gt;, while batch deletes take
        /// IList&lt;Guid&gt;.
        /// </summary>
        IEnumerable<T> AddManyWithElevatedOrNoSecurity<T>(IEnumerable<T> items, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        IEnumerable<T> AddManyWithoutSecurity<T>(IEnumerable<T> items, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        IEnumerable<T> UpdateManyWithElevatedOrNoSecurity<T>(IEnumerable<T> items, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        IEnumerable<T> UpdateManyWithoutSecurity<T>(IEnumerable<T> items, bool appendPrivileges = false) where T : class, IValidatable<T>, IRepositoryObject;

        void DeleteManyWithElevatedOrNoSecurity<T>(IList<Guid> idList) where T : class, IValidatable<T>, IRepositoryObject;

        void DeleteManyWithoutSecurity<T>(IList<Guid> idList) where T : class, IValidatable<T>, IRepositoryObject;
    }
}
