/*
 * Declares the state of an elevation: the user and environment acted as, whether to act as the
 * real user, and a read-only IsRealUser flag.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Exceptions;
using Repository.Domain.Model;
using System.Linq;
using Garvovex.Sense.Common;

namespace Repository.Core.Security.UserManagement
{
    public interface IElevation
    {
        User ElevatedUser { get; set; }
        Environment ElevatedEnvironment { get; set; }
        bool ActAsRealUser { get; set; }
        bool IsRealUser { get; }
    }
}
