/*
 * Bit flags where None is 0 and MinReqMark is 1, combinable with OR.
 */
using System;

namespace Repository.Core.Repository.Common
{
    [Flags]
    public enum TransactionFlags
    {
        None = 0,
        MinReqMark = 1
    }
}
