/*
 * Sizes per app Guid as long values, with async initialization, copying between apps and an
 * awaitable sync wait.
 */
using System;
using System.Threading.Tasks;

namespace Repository.Core.Repository.Helper
{
    public interface IAppSizeCache
    {
        Task InitializeAsync();

        long Get(Guid appID);

        void CopyTempAppSize(Guid targetAppId, Guid sourceAppId);

        Task WaitForSizeSync(Guid appID);
    }
}
