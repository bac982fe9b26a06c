/*
 * Declares a cache of CachedUser entries, looked up by user directory and user id or by a User.
 * Entries are added through Put, which also returns a CachedUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Repository.Notification;
using Repository.Core.Resource.Support;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Security.UserManagement
{
    public interface IUserCache
    {
        CachedUser Get(string userDirectory, string userId);
        CachedUser Get(User user);
        CachedUser Put(User user);
    }
}
