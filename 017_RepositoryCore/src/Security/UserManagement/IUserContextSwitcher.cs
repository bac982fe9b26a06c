/*
 * Makes Dispose, redeclared from IDisposable, the switcher's only member.
 */
using System;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Security.UserManagement
{
    public interface IUserContextSwitcher : IDisposable
    {
        void Dispose();
    }
}
