/*
 * License action flags; All sets the low 32 bits, including UseAccessType.
 */
using System;

namespace Repository.Domain.Model
{
    [Flags]
    public enum LicenseActions : long
    {
        None,
        UseAccessType = 0x01,
        All = 4294967295
    }
}
