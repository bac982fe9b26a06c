using Repository.Core.Repository.Database;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Seeding
{
    /// <summary>
    /// Provides an interface for the AppInstallerWorker class.
    /// </summary>
    public interface IAppInstallerWorkerSupport
    {
        /// <summary>
        /// Adds an application
        /// </summary>
        /// <param name="sourceFilePath">The file path.</param>
        /// <param name="name">The name of the app to be created.</param>
        /// <returns></returns>
        App Add(string sourceFilePath, string name);

        /// <summary>
        /// Replaces an application
        /// </summary>
        /// <param name="sourceFilePath">The file path.</param>
        /// <param name="name">The name of the app to be created.</param>
        /// <param name="replaceId">The id of the app to be replaced</param>
        /// <param name="sourceProductVersion">The product version on the machine that generates the app.</param>
        /// <returns></returns>
        App Replace(string sourceFilePath, string name, Guid replaceId, string sourceProductVersion);

        /// <summary>
        /// Copies a default app and gives it the specified name.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        App MakeCopy(Guid id, string name);
    }
}
