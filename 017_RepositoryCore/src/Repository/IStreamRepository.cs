/*
 * Gives Stream models their repository interface, an empty subtype of IModelRepository<Stream>
 * whose whole surface is the generic model operations.
 */
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Communication.REST.Server;
using @Stream = Repository.Domain.Model.Stream;

namespace Repository.Core.Repository
{
    public interface IStreamRepository : IModelRepository<@Stream>
    {
    }
}
