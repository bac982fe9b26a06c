using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Garvovex.Sense.UserDirectoryConnector
{
    public enum AttributeType
    {
        Group,
        Email,
        Description,
        Member,
        Custom, // Rather use this option with own set FullName (e.g. New UdcAttribute(AttributeType.Custom, myGuid, "EmployeeId"))

        // Other names callers use for the same types
        GroupMembership = Group,
        ISMEMBEROF = Group,
        Property = Email,
        MEMBER = Member
    }

    public class UdcAttribute
    {
        private static readonly Dictionary<AttributeType, string> _typeEnumToString;
        private static readonly Dictionary<string, AttributeType> _typeStringToEnum;

        /// <summary>
        /// Builds a two-way map between enum values and their names. Names that share a value map
        /// to it, and the value maps back to the first name declared.
        /// </summary>
        static UdcAttribute()
        {
            _typeEnumToString = new Dictionary<AttributeType, string>();
            _typeStringToEnum = new Dictionary<string, AttributeType>();

            foreach (FieldInfo field in typeof(AttributeType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var type = (AttributeType)field.GetValue(null);
                string stringValue = field.Name;
                if (!_typeEnumToString.ContainsKey(type))
                    _typeEnumToString.Add(type, stringValue);
                _typeStringToEnum.Add(stringValue, type);
            }
        }

        public AttributeType TypeAsEnum { get; private set; }
        public string Type { get; private set; } // Will be type of string (besides the enum values) - used in both UDC and Sense
        public string FullName { get; private set; }
        public string Id { get; private set; } // Will most probably be a GUID, DN or any string on how to uniquely identify this attribute

        /// <summary>
        /// An undefined AttributeType value cast from an int throws KeyNotFoundException here.
        /// </summary>
        public UdcAttribute(AttributeType type, string id, string fullName = null)
            : this(type, _typeEnumToString[type], id, fullName)
        {}

        /// <summary>
        /// A known name such as "Email" maps to its enum value, matched case-sensitively. Any other
        /// string becomes Custom but keeps that string as Type. A null type throws
        /// ArgumentNullException from ContainsKey.
        /// </summary>
        public UdcAttribute(string type, string id, string fullName = null)
            : this(_typeStringToEnum.ContainsKey(type) ? _typeStringToEnum[type] : AttributeType.Custom, type, id, fullName)
        {}

        private UdcAttribute(AttributeType typeAsEnum, string type, string id, string fullName)
        {
            Type = type;
            Id = id;
            TypeAsEnum = typeAsEnum;
            // Without a full name, the id is shown instead.
            FullName = fullName ?? id; // Fallback my be overruled if needed
        }

        public bool Equals(UdcAttribute other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Only Type and Id decide equality. In a HashSet, two attributes that differ only in
            // FullName count as one.
            return Equals(other.Type, Type) && Equals(other.Id, Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type match is required, so a subclass instance never equals a UdcAttribute.
            if (obj.GetType() != typeof(UdcAttribute))
            {
                return false;
            }
            return Equals((UdcAttribute)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the same two fields as Equals. unchecked lets the multiply by 397 wrap on
                // overflow instead of throwing.
                return ((Type != null ? Type.GetHashCode() : 0) * 397) ^ (Id != null ? Id.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "<Type: {0}, Value: {1}, Id: {2}>", Type, FullName, Id);
        }
    }
}
