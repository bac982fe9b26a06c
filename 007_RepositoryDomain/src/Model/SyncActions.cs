/*
 * Sync flags Sync (1) and HostAccessControl (2); All sets the low 32 bits.
 */
using System;

namespace Repository.Domain.Model
{
    [Flags]
    public enum SyncActions : long
    {
        None,
        Sync = 0x01,
        HostAccessControl = 0x02,
        All = 4294967295
    }
}
