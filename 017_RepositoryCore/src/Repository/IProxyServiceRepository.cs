/*
 * Types the repository for ProxyService models under its own name; the empty body leaves
 * IModelRepository<ProxyService> as its whole contract.
 */
using Repository.Domain.Repository.Common;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Security;
using Repository.Core.Expressions;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;

namespace Repository.Core.Repository
{
    /// <summary>
    /// Implementations fit any IModelRepository&lt;ProxyService&gt; dependency.
    /// </summary>
    public interface IProxyServiceRepository : IModelRepository<ProxyService>
    {
    }
}
