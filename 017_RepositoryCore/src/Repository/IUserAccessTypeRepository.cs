/*
 * Names the repository contract for LicenseUserAccessType models without adding members, so
 * callers get exactly the IModelRepository<LicenseUserAccessType> operations.
 * AddAccessTypeResource takes that generic interface to grant user access to every user of a
 * selection, which an implementation of this interface can serve.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Licensing;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Repository
{
    /// <summary>
    /// Members declared here would be unreachable from code that holds only the generic type.
    /// </summary>
    public interface IUserAccessTypeRepository : IModelRepository<LicenseUserAccessType>
    {
    }
}
