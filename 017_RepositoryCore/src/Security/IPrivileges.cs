/*
 * Returns disposable scopes for elevating privileges or for disabling security.
 */
using System;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Security
{
    public interface IPrivileges
    {
        IElevatedPrivileges ElevatePrivileges();

        IDisposable DisableSecurity();
    }
}
