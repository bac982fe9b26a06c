/*
 * Marks an access type pusher as background work; it adds no members of its own.
 */
using Garvovex.Sense.Common;
using Repository.Core.BackgroundWork;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface IAccessTypePusher : IBackgroundWork
    {
    }
}
