/*
 * Flag set of rule actions; All sets all 32 low bits, covering Distribute and Notify.
 */
using System;

namespace Repository.Domain.Model
{
    [Flags]
    public enum GenericRuleActions : long
    {
        None = 0,
        Distribute = 1,
        Notify = 2,
        All = 4294967295
    }
}
