// Stand-in for System.DirectoryServices.Protocols requests and responses (search only).
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices.Protocols
{
    public abstract class DirectoryRequest
    {
    }

    public abstract class DirectoryResponse
    {
    }

    public class SearchRequest : DirectoryRequest
    {
        public SearchRequest(string distinguishedName, string ldapFilter, SearchScope searchScope, params string[] attributeList)
        {
            DistinguishedName = distinguishedName;
            Filter = ldapFilter;
            Scope = searchScope;
            Attributes = attributeList ?? new string[0];
        }

        public string DistinguishedName { get; set; }
        public object Filter { get; set; }
        public SearchScope Scope { get; set; }
        public string[] Attributes { get; private set; }
    }

    public class SearchResponse : DirectoryResponse
    {
        internal SearchResponse(IList<SearchResultEntry> entries)
        {
            Entries = new SearchResultEntryCollection(entries);
        }

        public SearchResultEntryCollection Entries { get; private set; }
    }

    public class SearchResultEntryCollection : ReadOnlyCollectionBase
    {
        internal SearchResultEntryCollection(IList<SearchResultEntry> entries)
        {
            InnerList.AddRange((ICollection)entries);
        }

        public SearchResultEntry this[int index] => (SearchResultEntry)InnerList[index];
    }

    public class SearchResultEntry
    {
        internal SearchResultEntry(string distinguishedName, SearchResultAttributeCollection attributes)
        {
            DistinguishedName = distinguishedName;
            Attributes = attributes;
        }

        public string DistinguishedName { get; private set; }
        public SearchResultAttributeCollection Attributes { get; private set; }
    }

    /// <summary>
    /// Attribute names are matched without regard to case, as LDAP names are.
    /// </summary>
    public class SearchResultAttributeCollection : DictionaryBase
    {
        internal void Add(DirectoryAttribute attribute)
        {
            Dictionary.Add(attribute.Name.ToLowerInvariant(), attribute);
        }

        public DirectoryAttribute this[string attributeName] => (DirectoryAttribute)Dictionary[attributeName.ToLowerInvariant()];

        public bool Contains(string attributeName)
        {
            return Dictionary.Contains(attributeName.ToLowerInvariant());
        }
    }

    public class DirectoryAttribute
    {
        private readonly string[] _values;

        internal DirectoryAttribute(string name, string[] values)
        {
            Name = name;
            _values = values;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Values are served as strings (the callers ask for typeof(string)).
        /// </summary>
        public object[] GetValues(Type valuesType)
        {
            // valuesType is ignored in this stub, which always returns a copy of the string
            // values; the real DirectoryAttribute.GetValues returns byte arrays for typeof(byte[])
            // and throws ArgumentException for any type other than string or byte[].
            return (string[])_values.Clone();
        }
    }
}
