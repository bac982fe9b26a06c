/*
 * Defines the repository contract for ExecutionResult models purely by inheritance: it declares no
 * members, so all reads and writes a caller can make go through the
 * IModelRepository<ExecutionResult> operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common;
using Repository.Core.BackgroundWork;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Core.Expressions;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Core.Maintenance.ExecutionResults;

namespace Repository.Core.Repository
{
    /// <summary>
    /// Members added to this empty body would have to be supplied by every implementation.
    /// </summary>
    public interface IExecutionResultRepository : IModelRepository<ExecutionResult>
    {
    }
}
