/*
 * A disposable elevation whose AsRealUser returns a further disposable scope.
 */
using System;

namespace Repository.Core.Security
{
    public interface IElevatedPrivileges : IDisposable
    {
        IDisposable AsRealUser();
    }
}
