/*
 * Thin read-only wrappers over a SearchResult, its property collection and one property's value
 * list; each layer forwards to the System.DirectoryServices object it holds, and the virtual
 * members let tests put in their own results.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;

namespace Repository.UserDirectoryConnectors.LDAP.Wrappers
{
    public class LDAPResult
    {
        private readonly SearchResult _result;

        public LDAPResult(SearchResult result)
        {
            _result = result;
        }

        /// <summary>
        /// A new wrapper is made on each read, over the same collection of the result, so it keeps
        /// no state of its own.
        /// </summary>
        public virtual LDAPResultProperties Properties => new LDAPResultProperties(_result.Properties);

        /// <summary>
        /// The entry's path: scheme, server and DN, e.g. LDAP://host:389/cn=a,dc=x.
        /// </summary>
        public virtual string Path => _result.Path;
    }

    public class LDAPResultProperties
    {
        private readonly ResultPropertyCollection _collection;

        public LDAPResultProperties(ResultPropertyCollection collection)
        {
            _collection = collection;
        }

        public virtual LDAPResultValues this[string propName]
        {
            get { return new LDAPResultValues(_collection[propName]); }
        }

        public virtual bool Contains(string propName)
        {
            return _collection.Contains(propName);
        }
    }

    public class LDAPResultValues
    {
        private readonly ResultPropertyValueCollection _resultValues;

        public LDAPResultValues(ResultPropertyValueCollection resultValues)
        {
            _resultValues = resultValues;
        }

        public virtual object this[int ix]
        {
            get { return _resultValues[ix]; }
        }

        public virtual int Count
        {
            get { return _resultValues.Count; }
        }

        /// <summary>
        /// Enumerable.OfType skips values that are not a T instead of casting them, so a property
        /// holding, say, both strings and byte arrays yields only the matching ones.
        /// </summary>
        public virtual IEnumerable<T> OfType<T>()
        {
            return _resultValues.OfType<T>();
        }
    }
}
