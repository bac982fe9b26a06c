/*
 * Names the repository contract for LicenseProfessionalAccessType models, inheriting every member
 * from IModelRepository<LicenseProfessionalAccessType> and adding none. AddAccessTypeResource
 * depends on that generic interface to add professional access for each user of a selection, so an
 * implementation of this interface can fill that role.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Garvovex.Sense.Logging;
using System.Runtime.Caching;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Licensing;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Licensing.LicenseServer;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Seeding;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Threading;

namespace Repository.Core.Repository
{
    /// <summary>
    /// New members here would not be visible to AddAccessTypeResource, which holds only the generic
    /// type.
    /// </summary>
    public interface IProfessionalAccessTypeRepository : IModelRepository<LicenseProfessionalAccessType>
    {
    }
}
