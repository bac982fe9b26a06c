/*
 * Declares a named, prioritized seeding step for archive connections with a VerifyFileConnection
 * check. It has ISeeder's members without inheriting ISeeder.
 */
using System.Linq;
using Repository.Core.Security;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Seeding.Support;

namespace Repository.Core.Seeding
{
    public interface IArchiveConnectionSeeder
    {
        string Name { get; }
        int Priority();
        bool Seed(VersionInfo versionInfo);
        void VerifyFileConnection();
    }
}
