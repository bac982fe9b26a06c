/*
 * Class attribute that stores a long bit mask of allowed sync actions, exposed unchanged through
 * Flags.
 */
using System;

namespace Repository.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AllowedSyncActionsAttribute : Attribute
    {
        public long Flags { get; }

        public AllowedSyncActionsAttribute( long flags )
        {
            Flags = flags;
        }
    }
}
