/*
 * Flag set of access actions, one bit each from Create (0x01) to Fetch (0x2000). All sets the low
 * 32 bits, so it includes every named action; for example Read | Update is 6.
 */
using System;

namespace Repository.Domain.Model
{
    [Flags]
    public enum SecurityActions : long
    {
        None,
        Create = 0x01,
        Read = 0x02,
        Update = 0x04,
        Delete = 0x08,
        Export = 0x10,
        Publish = 0x20,
        ChangeOwner = 0x40,
        ChangeRole = 0x80,
        ExportData = 0x100,
        OfflineAccess = 0x200,
        Distribute = 0x400,
        Duplicate = 0x800,
        Approve = 0x1000,
        Fetch = 0x2000,
        All = 4294967295
    }
}
