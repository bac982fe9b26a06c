/*
 * Identifies an entity by type and Guid so it can serve as a dictionary key. Equality and hashing
 * use only Type and ID, so a keeper and a non-keeper identity for the same entity find the same
 * entry. Equals compares exact runtime types, so a derived identity never equals a base one.
 */
using System;

namespace Repository.Core.Repository.Common
{
    public class EntityIdentity
    {
        public EntityIdentity(Type type, Guid id)
            : this(type, id, false)
        {
        }

        public EntityIdentity(Type type, Guid id, bool isKeeper)
        {
            Type = type;
            ID = id;
            IsKeeper = isKeeper;
        }

        public Type Type { get; private set; }
        public Guid ID { get; private set; }
        public bool IsKeeper { get; private set; }

        protected bool Equals(EntityIdentity other)
        {
            return Equals(Type, other.Type) && ID.Equals(other.ID);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((EntityIdentity)obj);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplication by 397 wrap on overflow instead of throwing in a
            // checked build; a null Type contributes 0.
            unchecked
            {
                return ((Type != null ? Type.GetHashCode() : 0) * 397) ^ ID.GetHashCode();
            }
        }
    }
}
