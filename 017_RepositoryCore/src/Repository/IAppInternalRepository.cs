/*
 * Names the repository of AppInternal items as a type of its own over
 * IModelRepository<AppInternal>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository
{
    /// <summary>
    /// Adds no members, so every operation callers use comes from the generic base.
    /// </summary>
    public interface IAppInternalRepository : IModelRepository<AppInternal>
    {
    }
}
