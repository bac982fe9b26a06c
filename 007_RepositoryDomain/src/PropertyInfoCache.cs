/*
 * Caches reflected PropertyInfo lookups by type and property name. Shortcuts cover the
 * modified-date and modified-by-user-name properties of any type and the published, publish-time
 * and approved properties of AppObject. Every shortcut and the generic overload end in the Type
 * overload, which reads and fills one static dictionary shared by all callers.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Repository.Domain.Model;

namespace Repository.Domain
{
    public static class PropertyInfoCache
    {
        /// <summary>
        /// When a type has no property of the given name, reflection gives null, and that null is
        /// cached, so later lookups for the same pair also return null.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, PropertyInfo> _propertyInfoCache = new ConcurrentDictionary<Tuple<Type, string>, PropertyInfo>();

        /// <summary>
        /// Matches public properties, both instance and static.
        /// </summary>
        private const BindingFlags DEFAULT_BINDING_ATTR = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

        public const string MODIFIED_DATE_PROPERTY_NAME = "ModifiedDate";
        public const string MODIFIED_BY_USER_NAME_PROPERTY_NAME = "ModifiedByUserName";
        public const string APP_OBJECT_PUBLISHED_PROPERTY_NAME = "Published";
        public const string APP_OBJECT_PUBLISH_TIME_PROPERTY_NAME = "PublishTime";
        public const string APP_OBJECT_APPROVED_PROPERTY_NAME = "Approved";

        public static PropertyInfo ModifiedDateProperty<T>()
        {
            return GetProperty(typeof(T), MODIFIED_DATE_PROPERTY_NAME, DEFAULT_BINDING_ATTR);
        }

        public static PropertyInfo ModifiedDateProperty(Type type)
        { 
            return GetProperty(type, MODIFIED_DATE_PROPERTY_NAME, DEFAULT_BINDING_ATTR);
        }

        public static PropertyInfo ModifiedByUserNameProperty<T>()
        {
            return GetProperty(typeof(T), MODIFIED_BY_USER_NAME_PROPERTY_NAME, DEFAULT_BINDING_ATTR);
        }

        public static PropertyInfo ModifiedByUserNameProperty(Type type)
        {
            return GetProperty(type, MODIFIED_BY_USER_NAME_PROPERTY_NAME, DEFAULT_BINDING_ATTR);
        }

        public static PropertyInfo AppObjectPublishedProperty()
        {
            return GetProperty<AppObject>(APP_OBJECT_PUBLISHED_PROPERTY_NAME, DEFAULT_BINDING_ATTR);
        }

        public static PropertyInfo AppObjectPublishTimeProperty()
        {
            return GetProperty<AppObject>(APP_OBJECT_PUBLISH_TIME_PROPERTY_NAME, DEFAULT_BINDING_ATTR);
        }

        public static PropertyInfo AppObjectApprovedProperty()
        {
            return GetProperty<AppObject>(APP_OBJECT_APPROVED_PROPERTY_NAME, DEFAULT_BINDING_ATTR);
        }

        public static PropertyInfo GetProperty<T>(string name, BindingFlags bindingAttr = DEFAULT_BINDING_ATTR)
        {
            return GetProperty(typeof(T), name, bindingAttr);
        }

        public static PropertyInfo GetProperty(Type type, string name, BindingFlags bindingAttr = DEFAULT_BINDING_ATTR)
        { 
            // The binding flags are not part of the key, so the flags of the first lookup for a
            // type and name decide what later calls get. The reflection call runs on every call,
            // even when the key is already cached; only the first stored result is returned.
            return _propertyInfoCache.GetOrAdd(Tuple.Create(type, name), type.GetProperty(name, bindingAttr));
        }
    } 
}
