using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using EntityFramework.Extensions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Domain.Repository.Common
{
    /// <summary>
    /// The base interface type for Model repositories.
    /// </summary>
    public interface IModelRepository
    {
        /// <summary>
        /// Check whether an IRepositoryObject exists for the given key
        /// </summary>
        /// <param name="id">The GUID of the IRepositoryObject object</param>
        bool ExistsByID(Guid id);

        /// <summary>
        /// Bulk delete for a model repository object type given the related type (enables indirect deletes).
        /// --WARNING--: When deleting by the INCORRECT related type, could result in large data integrity and performance
        /// issues. Please refer to IMDBRepository.cs file on how the model type keys are set to decide on the correct Type.
        /// For example:
        /// All the items that inherits IUserMatchingCriteriaRule are linked to User by ModelType.UserSyncTask otherwise the rule is
        /// independent. This means that when a set of rules are passed in without a model type, then the Repository will DELETE ALL
        /// RULES BOUND BY User and not independent for management rules. The outcome is incorrect items are getting deleted.
        /// ** Please Ensure you are deleting what you really want before using this operation that can potentially have large side effects.**
        /// </summary>
        /// <param name="relatedType">The ModelType of the type of entity that should be deleted.</param>
        /// <param name="items">The item(s) to delete.</param>
        void DeleteManyBy(Type relatedType, IEnumerable<IRepositoryObject> items);

        /// <summary>
        /// Bulk update for a model repository object type given the related type (enables indirect update).
        /// When updating by the INCORRECT related type, could result in large data integrity and performance
        /// issues. Please refer to IMDBRepository.cs file on how the model type keys are set to decide on the correct Type.
        /// </summary>
        /// <param name="relatedType">The ModelType of the type of entity that should be deleted</param>
        /// <param name="itemPairs">Current and proposed states of a set of objects (by index).</param>
        /// <param name="actionType">The ModelObjectType of the return set</param>
        void UpdateBy(Type relatedType, IEnumerable<RepositoryObjectPair> itemPairs, string actionType);

        /// <summary>
        /// Check for conflicts when trying to persist/update an object (implemented by repository)
        /// </summary>
        /// <param name="persistedItem">The persisted item</param>
        /// <param name="item">The item to check if conflicting</param>
        void CheckConflicts(IRepositoryObject persistedItem, IRepositoryObject item);

            /// <summary>
        /// Gets all the IRepositoryObjects as a base polymorphic list
        /// </summary>
        /// <returns>The resultant list</returns>
        List<IRepositoryObject> GetAllBase();

        /// <summary>
        /// Gets a particular base IRepositoryObject polymorphically with a target ID
        /// </summary>
        /// <param name="id">The unique identifier</param>
        /// <param name="appendPrivileges">Option to append privileges</param>
        /// <returns>The shared content object that encapsulates a repository object</returns>
        IRepositoryObject GetBase(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Update a list of type of IValidatable
        /// </summary>
        /// <param name="item">The object to update</param>
        /// <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The updated object</returns>
        IEnumerable<IRepositoryObject> UpdateManyBy(IEnumerable<IRepositoryObject> item, bool appendPrivileges = false,
            long privilegesFilter = (long)SecurityActions.All);
    }

    /// <summary>
    /// Definition of a model repository.
    /// </summary>
    /// <typeparam name="T">IValidatable type</typeparam>
    public interface IModelRepository<T> : IModelRepository
        where T : class, IValidatable<T>, IRepositoryObject
    {
        /// <summary>
        /// Obtain an Identity ID Before Adding Entity
        /// </summary>
        /// <param name="item">The object to Identity ID</param>
        void Identify(T item);



        #region Query Repository Methods

     
        /// <summary>
        /// The filter is 0xFFFFFFFF unless a narrower mask is given. The force-load arguments name
        /// the reference properties to load eagerly.
        /// </summary>
        T GetOrDefault(Expression<Func<T, bool>> predicate, bool appendPrivileges = false,
                       long privilegesFilter = (long)SecurityActions.All,
                       params Expression<Func<T, object>>[] forceLoadReferenceProperties);

        /// <summary>
        /// Gets the instance of type T given an expression. Can reference persistedProperties specific to T type t 
        /// when this expression is called.
        /// </summary>
        /// <example>
        /// <code>
        /// repo.GetOrDefault(robj => robj.Name == "my name");
        /// </code>
        /// </example>
        /// <param name="expression">The LINQ expression for T</param>
        /// <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The instance that matches the expression otherwise null</returns>       
        T GetOrDefault(Expression expression = null, bool appendPrivileges = false,
                       long privilegesFilter = (long)SecurityActions.All,
                       params Expression<Func<T, object>>[] forceLoadReferenceProperties);

        /// <summary>
        /// Gets the instance of type T given it's id.
        /// </summary>
        /// <param name="id">The unique identifier</param>       
        /// <returns>The instance that matches the given Id otherwise null</returns>
        T GetOrDefault(Guid id);

        /// <summary>
        /// Gets the instance of type T given an expression. Can reference persistedProperties specific to T type t 
        /// when this expression is called. 
        /// </summary>
        /// <param name="id">The unique identifier</param>
        /// <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The instance that matches the expression (*expect) otherwise (ModelNotFoundException)</returns>
        T Get(Guid id, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All);
        
        /// <summary>
        /// queryModifier can reshape the IQueryable before it runs. The other overloads fill in
        /// defaults, but this one takes appendPrivileges and privilegesFilter with no defaults.
        /// </summary>
        IEnumerable<T> InnerGetAll(
            Expression expressionPersistedProperties, 
            bool appendPrivileges, 
            long privilegesFilter,
            Func<IQueryable<T>, IQueryable<T>> queryModifier, 
            bool setVirtualProperties = true, 
            params Expression<Func<T, object>>[] forceLoadReferenceProperties);
        /// <summary>
        /// This overload takes a typed predicate; the one below takes an untyped Expression.
        /// </summary>
        IEnumerable<T> GetAll(Expression<Func<T, bool>> predicate, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All, params Expression<Func<T, object>>[] forceLoadReferenceProperties);

        /// <summary>
        /// Gets all instances of type T given an expression. Can reference persistedProperties specific 
        /// to T type t when this expression is called.
        /// </summary>
        /// <example>
        /// <code>
        /// repo.GetAll(robj => robj.Name == "my name");
        /// </code>
        /// </example>
        /// <param name="expression">The LINQ expression for T</param>            
        /// <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The instance(s) that match the expression</returns>       
        IEnumerable<T> GetAll(Expression expression = null, bool appendPrivileges = false,
                              long privilegesFilter = (long)SecurityActions.All,
                              params Expression<Func<T, object>>[] forceLoadReferenceProperties);

        /// <summary>
        /// Fetches every entity whose selected property matches any of the keys; for example, a
        /// selector on Name with the keys ["a","b"] returns both matches.
        /// </summary>
        IEnumerable<T> GetAllByMany<TKey>(System.Linq.Expressions.Expression<System.Func<T, TKey>> propertySelector,
                                            System.Collections.Generic.IEnumerable<TKey> keys, params Expression<Func<T, object>>[] forceLoadReferenceProperties);

       
        /// <summary>
        /// Gets all instances of type T given a list of ids.
        /// </summary>
        /// <param name="idList">The ids of entities to fetch</param>
        ///  <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The instance(s) that match the expression</returns>       
        IList<T> GetAllByIdList(IList<Guid> idList, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All);


        /// <summary>
        /// Filters out the privileges that has no caller access
        /// </summary>
        /// <param name="objectList">The objects to filter</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The filtered objects</returns>
        IList<T> ApplySecurityFilter(IList<T> objectList, long privilegesFilter = (long)SecurityActions.All);
      
        /// <summary>
        ///  Gets the count of instances of type T given an expression. Can reference persistedProperties specific 
        /// to T type t when this expression is called.
        /// </summary>
        /// <example>
        /// <code>
        /// repo.GetCount(robj => robj.Name == "my name");
        /// </code>
        /// </example>
        /// <param name="predicate">The LINQ expression for T</param>
        /// <returns>The count of instance(s) that match the expression</returns>       
        int GetCount(Expression<Func<T, bool>> predicate);

        /// <summary>
        ///  Gets the count of instances of type T given an expression. Can reference persistedProperties specific 
        /// to T type t when this expression is called.
        /// </summary>
        /// <example>
        /// <code>
        /// repo.GetCount(robj => robj.Name == "my name");
        /// </code>
        /// </example>
        /// <param name="expression">The LINQ expression for T</param>
        /// <returns>The count of instance(s) that match the expression</returns>       
        int GetCount(Expression expression = null);

        #endregion

        #region Command Methods

        /// <summary>
        /// Add a new item of type T
        /// </summary>
        /// <param name="item">The object to create</param>
        ///  <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The newly created object</returns>
        T Add(T item, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All);

        /// <summary>
        /// Add a list of type of IValidatable
        /// </summary>
        /// <param name="items">The objects to add</param>
        ///  <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The added items</returns>
        IEnumerable<T> AddMany(IEnumerable<T> items, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All);

        /// <summary>
        /// Checks the create privilege for the item.
        /// </summary>
        bool PreviewCreatePrivilege(T item);

        /// <summary>
        /// Returns privilege names for the item, limited by privilegesFilter.
        /// </summary>
        List<string> PreviewPrivileges(T item, long privilegesFilter = (long)SecurityActions.All);

        /// <summary>
        /// Update an item of type T
        /// </summary>
        /// <param name="item">The object to update</param>
        /// <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The updated object</returns>
        T Update(T item, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All);

        /// <summary>
        /// Update a list of type of IValidatable
        /// </summary>
        /// <param name="items">The objects to update</param>
        /// <param name="appendPrivileges">Option to append privileges</param>
        /// <param name="privilegesFilter">Option to filter privileges</param>
        /// <returns>The updated items</returns>
        IEnumerable<T> UpdateMany(IEnumerable<T> items, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All);
        /// <summary>
        /// Applies the listed property changes to every entity that matches the expression.
        /// </summary>
        IEnumerable<T> UpdateMany(Expression<Func<T, bool>> expression, List<PropertyChange> propertyChanges, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All);
        /// <summary>
        /// Applies the same property changes to each of the given items.
        /// </summary>
        IEnumerable<T> UpdateMany(IEnumerable<T> items, List<PropertyChange> propertyChanges, bool appendPrivileges = false, long privilegesFilter = (long)SecurityActions.All);

        /// <summary>
        /// Delete an item of type T with given unique ID
        /// </summary>
        /// <param name="id">The unique identifier to an IRepositoryObject</param>
        void Delete(Guid id);

        /// <summary>
        /// Delete items of type T with given a list of unique IDs
        /// </summary>
        /// <param name="idList">The unique identifiers to delete</param>
        void DeleteMany(IList<Guid> idList);

        /// <summary>
        /// Delete items of type T
        /// </summary>
        /// <param name="items">The unique identifiers to delete</param>
        void DeleteMany(IEnumerable<T> items);

        /// <summary>
        /// Returns the broken rules for each id through the out parameter; the bool reports the
        /// outcome of the delete.
        /// </summary>
        bool TryDeleteMany(IEnumerable<T> items, out IDictionary<Guid, IList<IBrokenRule>> brokenRules);



        #endregion

        /// <summary>
        /// Stores the item in persistence
        /// </summary>
        /// <param name="item"></param>
        /// <param name="persistedItem"></param>
        void Store(T item, T persistedItem);
        /// <summary>
        /// Creates an instnace of type T with default properties initialized by a custom initializer.
        /// </summary>
        /// <param name="customInitializationAction">Lambda expression for custom initialization</param>
        /// <returns>The new default created instance</returns>
        T AddDefault(Action<T> customInitializationAction);

        /// <summary>
        /// Builds a Selection for type T from the given filter expression.
        /// </summary>
        Selection CreateSelectionByType(Selection selection, Expression fromFilter);
        /// <summary>
        /// The methods from here on act on the entities held in a stored selection, found by
        /// selectionId and optionally narrowed by an expression.
        /// </summary>
        IEnumerable<T> GetAllBySelection(Guid selectionId, Expression expression = null, bool appendPrivileges = false);
        int GetCountBySelection(Guid selectionId, Expression expression = null);
        /// <summary>
        /// A synthetic root entity represents the whole selection as one object for reading and
        /// bulk update.
        /// </summary>
        SyntheticRootEntity GetSyntheticBySelection(Guid selectionId, Expression expression = null, bool appendPrivileges = false);
        void UpdateSelectionBySynthetic(SyntheticRootEntity syntheticEntity, Guid selectionId, Expression expression = null);
        void DeleteBySelection(Guid selectionId, Expression expression = null);

        /// <summary>
        /// When loadFromDatabase is false, the caller's function supplies the initial set.
        /// </summary>
        void InitializeRepositoryCache(bool loadFromDatabase, Func<IEnumerable<T>, bool> f);
    }

    
}
