/*
 * Declares helpers that list what rules may reference on a resource type. These are the readable
 * attribute names and the distinct values found for an attribute or property, narrowed by a filter
 * substring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Security.RulesEngine
{
    public interface IRuleAttributeHelper
    {
        /// <summary>
        /// When omitted, contains defaults to false and selection defaults to an empty Guid.
        /// </summary>
        IEnumerable<string> GetDistinctAttributeValues(Type resourceType, string attributeName, string filterSubstring, bool contains = false, Guid selection = default);
        /// <summary>
        /// The generic form works from a PropertyInfo and limits T to validatable repository
        /// classes.
        /// </summary>
        IEnumerable<string> GetDistinctPropertyValues<T>(PropertyInfo property, string filterSubstring, bool contains, Guid selection = default) where T : class, IValidatable<T>, IRepositoryObject;
        /// <summary>
        /// includeDynamicAttributes defaults to true.
        /// </summary>
        IEnumerable<string> GetAccessibleAttributes(Type resourceType, bool includeDynamicAttributes = true);
    }
}
