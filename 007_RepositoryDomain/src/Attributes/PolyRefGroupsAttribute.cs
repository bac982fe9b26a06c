/*
 * Class attribute that parses a compact text spec of polymorphic-reference groups once, at
 * construction, into a list of string lists, and keeps the raw text alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Domain.Attributes
{
    /// <summary>
    /// Annotation for classes declaring groups of polymorphic references
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PolyRefGroupsAttribute : Attribute
    { 
        private readonly string _polyRefGroupString;
        private readonly List<List<string>> _ployRefGroups = new List<List<string>>();

        public PolyRefGroupsAttribute(string PolyRefGroupString)
        {
            _polyRefGroupString = PolyRefGroupString;
            // Null or empty input leaves Groups as an empty list, not a list holding one empty
            // group.
            if (!string.IsNullOrEmpty(_polyRefGroupString))
            {
                // Commas separate groups and colons separate members, with no trimming: "a:b,c"
                // yields [[a,b],[c]], while "a: b" keeps the member " b" with its space.
                foreach (var group in _polyRefGroupString.Split(',').ToList())
                {
                    _ployRefGroups.Add(group.Split(':').ToList());
                }
            }
        }

        public string PolyRefGroupString
        {
            get { return _polyRefGroupString; }
        }

        /// <summary>
        /// Returns the same list instance every time, so a caller's changes are seen by later
        /// readers.
        /// </summary>
        public List<List<string>> Groups
        {
            get { return _ployRefGroups; }
        }
    }
}
