/*
 * Finds properties by name on a type through reflection and caches each PropertyInfo per (type,
 * name) pair in a process-wide concurrent dictionary. The five named helpers differ only in the
 * name constant they pass, which ties them to properties with those exact names.
 */
using Repository.Domain.Model;
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Repository.Core.Repository.Common
{
    public static class BulkOperationHelper
    {
        public const string MODIFIED_DATE_PROPERTY_NAME = "ModifiedDate";
        public const string MODIFIED_BY_USER_NAME_PROPERTY_NAME = "ModifiedByUserName";
        public const string PUBLISHED_PROPERTY_NAME = "Published";
        public const string PUBLISH_TIME_PROPERTY_NAME = "PublishTime";
        public const string APPROVED_PROPERTY_NAME = "Approved";
        private static readonly ConcurrentDictionary<Tuple<Type, string>, PropertyInfo> _propertyCache = new ConcurrentDictionary<Tuple<Type, string>, PropertyInfo>();

        public static PropertyInfo ModifiedDateProperty(Type type)
        {
            return GetPropertyInfo(type, MODIFIED_DATE_PROPERTY_NAME);
        }

        public static PropertyInfo ModifiedByUserNameProperty(Type type)
        {
            return GetPropertyInfo(type, MODIFIED_BY_USER_NAME_PROPERTY_NAME);
        }

        public static PropertyInfo PublishedProperty(Type type)
        {
            return GetPropertyInfo(type, PUBLISHED_PROPERTY_NAME);
        }

        public static PropertyInfo PublishTimeProperty(Type type)
        {
            return GetPropertyInfo(type, PUBLISH_TIME_PROPERTY_NAME);
        }

        public static PropertyInfo ApprovedProperty(Type type)
        {
            return GetPropertyInfo(type, APPROVED_PROPERTY_NAME);
        }

        public static PropertyInfo GetPropertyInfo(Type type, string name)
        {
            // GetOrAdd with a value argument calls type.GetProperty on every call, before the
            // cache is consulted, and stores the first result for each key. A missing property
            // yields null, which is cached and returned too. A null type throws
            // NullReferenceException, and several properties sharing the name throw
            // AmbiguousMatchException.
            return _propertyCache.GetOrAdd(Tuple.Create(type, name), type.GetProperty(name));
        }
    }
}
