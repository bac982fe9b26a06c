/*
 * For one app id, returns its resource privileges and, separately, its engine resource privileges.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IAppObjectPrivilegesResourceSupport
    {
        IEnumerable<ResourcePrivileges> GetPrivileges(Guid appId);

        IEnumerable<EngineResourcePrivileges> GetEnginePrivileges(Guid appId);
    }
}
