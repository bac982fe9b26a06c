/*
 * Declares two GetOrCreate overloads that yield a User: one from a User object, and one from a
 * user directory and user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Localization;

namespace Repository.Core.Security.UserManagement
{
    public interface IUserManager
    {
        User GetOrCreate(User user);
        User GetOrCreate(string userDirectory, string userId);
    }
}
