/*
 * Thin wrappers over a search entry, its attribute collection and one attribute's values; their
 * virtual members let OpenLDAP.SyncUsers read results through replaceable types. Properties builds
 * a new LDAPResultProperties on each access, and each indexer access builds a new
 * LDAPResultValues. Callers check Contains before indexing.
 */
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;

namespace Repository.UserDirectoryConnectors.OpenLDAP.Wrappers
{
    public class LDAPResult
    {
        private readonly SearchResultEntry _result;

        public LDAPResult(SearchResultEntry result)
        {
            _result = result;
        }

        public virtual LDAPResultProperties Properties => new LDAPResultProperties(_result.Attributes);

        public virtual string DistinguishedName => _result.DistinguishedName;
    }

    public class LDAPResultProperties
    {
        private readonly SearchResultAttributeCollection _collection;

        public LDAPResultProperties(SearchResultAttributeCollection collection)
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
        private readonly string[] _resultValues;
        public LDAPResultValues(DirectoryAttribute resultValues)
        {
            // All values are read once as strings, so Count is the array length and OfType<object>
            // in GetProps yields the same strings.
            _resultValues = (string[]) resultValues.GetValues(typeof (string));
        }

        public virtual object this[int ix]
        {
            get { return _resultValues[ix]; }
        }

        public virtual int Count
        {
            get { return _resultValues.Count(); }
        }

        public virtual IEnumerable<T> OfType<T>()
        {
            return _resultValues.OfType<T>();
        }
    }
}
