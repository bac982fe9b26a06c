/*
 * Declares a class-only attribute that stores one SyncIgnoreDirection given at construction and
 * exposes it read-only and as its ToString text. The enum alongside it names the three directions
 * the attribute can hold.
 */
using System;

namespace Repository.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SyncIgnoreAttribute : Attribute
    {
        private readonly SyncIgnoreDirection _syncIgnoreDirection;

        public SyncIgnoreAttribute(SyncIgnoreDirection syncIgnoreDirection)
        {
            _syncIgnoreDirection = syncIgnoreDirection;
        }

        public SyncIgnoreDirection SyncIgnoreDirection => _syncIgnoreDirection;

        public override string ToString()
        {
            // Returns the enum member's name, e.g. "RimToCentral".
            return SyncIgnoreDirection.ToString();
        }
    }

    public enum SyncIgnoreDirection
    {
        CentralToRim,
        RimToCentral,
        BiDirectional
    }
}
