/*
 * Declares a named, prioritized seeding step for file connections. Its members match
 * IArchiveConnectionSeeder's exactly, though neither interface inherits the other.
 */
using System;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Logging.Configuration;
using Repository.Core.Security;
using Repository.Core.Seeding.Support;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    public interface IFileConnectionSeeder
    {
        string Name { get; }
        int Priority();
        bool Seed(VersionInfo versionInfo);
        void VerifyFileConnection();
    }
}
