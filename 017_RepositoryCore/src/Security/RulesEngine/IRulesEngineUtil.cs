/*
 * Declares the lookups the rules engine uses to reach repository data. It finds objects by key,
 * id, type or expression, lists user attribute types and referenced roles, and reads custom
 * property definitions and associated rules.
 */
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Garvovex.Sense.Common;
using Repository.Core.Repository.Common;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using System.Linq.Expressions;
using System.Linq;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Security.RulesEngine
{
    public interface IRulesEngineUtil
    {
        object FindResourceByResourceKey(string resource);
        IEnumerable<IRepositoryObject> GetAllObjects(Type resourceType);
        /// <summary>
        /// Takes an untyped Expression because the type arrives as a runtime Type, whereas the
        /// generic overload below takes a typed predicate.
        /// </summary>
        IEnumerable<IRepositoryObject> FindObjects(Type type, Expression expression);
        IRepositoryObject FindObject(Type type, Guid id);
        IEnumerable<T> FindObjects<T>(Expression<Func<T, bool>> expression) where T : class, IRepositoryObject, IValidatable<T>, new();
        IEnumerable<string> GetAllUserAttributeTypes();
        List<IRulesEngineCustomPropertyDefinition> GetCustomPropertyDefinitionsFor(Type resourceType);
        bool CustomPropertyDefinitionExistsFor(Type resourceType, string cpDefName);
        IEnumerable<string> GetReferencedUserRoles();
        /// <summary>
        /// Returns rule ids for a type and object id, while the next overload returns SystemRule
        /// objects for a category, a resource and an allowed action mask.
        /// </summary>
        IEnumerable<Guid> GetAssociatedRules(Type resourceType, Guid id);
        IEnumerable<SystemRule> GetAssociatedRules(string category, IRepositoryObject resource, long allowedActions);
    }
}
