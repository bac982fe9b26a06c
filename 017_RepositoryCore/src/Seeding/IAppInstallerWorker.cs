/*
 * Declares the worker that carries out app installer work, singly or in batches, and handles
 * legacy apps.
 */
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Seeding
{
    public interface IAppInstallerWorker
    {
        void Work( IEnumerable<AppInstallerWork> appInstallerWorks, string currentProductVersion);
        void Work( AppInstallerWork work, string currentProductVersion);
        App HandleLegacyApp( AppInstallerWork work);
    }
}
