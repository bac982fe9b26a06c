/*
 * Declares the checks applied to repository objects: filtering one object or a sequence,
 * previewing create rights and privilege names, and yes-or-no tests for read, add, owner or role
 * change, update, delete and other actions.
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
    public interface ISecurityFilter
    {
        /// <summary>
        /// FilterSingleByType, FilterSingle, Filter and PreviewPrivileges all default
        /// privilegesFilter to the same 0xffffffffL value, so a new member taking it should keep
        /// that default to match.
        /// </summary>
        IRepositoryObject FilterSingleByType(Type type, IRepositoryObject obj, bool appendPrivileges = false, long privilegesFilter = 0xffffffffL);
        T FilterSingle<T>(T obj, bool appendPrivileges = false, long privilegesFilter = 0xffffffffL) where T:class, IRepositoryObject;
        IEnumerable<T> Filter<T>(IEnumerable<T> objects, bool appendPrivileges = false, long privilegesFilter = 0xffffffffL) where T : IRepositoryObject;
        bool PreviewCreatePrivilege(IRepositoryObject item);
        List<string> PreviewPrivileges(IRepositoryObject item, long privilegesFilter = 0xffffffffL);
        bool AllowRead(IRepositoryObject item);
        bool AllowAdd(IRepositoryObject item);
        bool AllowChangeOwner(IRepositoryObject item);
        bool AllowChangeRole(IRepositoryObject item);
        /// <summary>
        /// Receives both the incoming and the persisted version, so a check can compare old and new
        /// state.
        /// </summary>
        bool AllowUpdate(IRepositoryObject item, IRepositoryObject persistedItem);
        bool AllowDelete<T>(T item) where T : class, IValidatable<T>, IRepositoryObject;
        bool AllowAction(IRepositoryObject item, SecurityActions action);
    }
}
