using System.Collections.Generic;
using System.IO;
using Garvovex.Sense.IO;
using Garvovex.Sense.Common.Security;
using Repository.Core.Util;
using Repository.Core.Seeding.Support;

namespace Repository.Core.Seeding
{
    using System;

    public class AppInstallerUtil : IAppInstallerUtil
    {
        private readonly IFileSystem _fileSystem;
        private readonly IThreadWrapper _threadWrapper;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;
        public AppInstallerUtil(
            IFileSystem fileSystem,
            IThreadWrapper threadWrapper,
            IRepositoryFolderInformation repositoryFolderInformation)
        {
            _fileSystem = fileSystem;
            _threadWrapper = threadWrapper;
            _repositoryFolderInformation = repositoryFolderInformation;
        }

        public List<AppToInstall> CheckWhatFilesExistsOnDisk(IEnumerable<SeededDefaultApp> defaultAppsToSeed)
        {
            // Seeds whose file is missing from the default app folder are dropped silently.
            var filesToInstall = new List<AppToInstall>(); // Check that the app exists on disk
            foreach (var seed in defaultAppsToSeed)
            {
                var filePath = Path.Combine(_repositoryFolderInformation.DefaultAppFolder, seed.FileName);
                if (_fileSystem.FileExists(filePath))
                {
                    filesToInstall.Add(new AppToInstall(seed.SeedId, seed.Name, filePath));
                }
            }

            return filesToInstall;
        }

        /// <summary>
        /// This method will synchronously run 'func' and return the value.
        /// Intended to be used only if you introduce a dependency on func that may have (sporadically) unavailable. 
        /// Use only for backward compatibility. If retried 'func' also fails the exception will be thrown out.
        /// </summary>
        /// <remarks>Do not reuse in api-controllers, as it will suspend the thread until completion.</remarks>
        /// <param name="func">Function to run/invoke synchronously.</param>
        /// <param name="numberOfAttempts">Number of attemtps to invoke 'func' until we are done or give up.</param>
        /// <param name="delayBetweenAttempts">How long we should wait between each invokation to func.</param>
        /// <param name="failAfterRetry">Action to execute after each failed attempt. retryCounter = how many attempts left</param>
        /// <typeparam name="T">Return type for the func.</typeparam>
        public T SynchronouslySleepAndRetryIfFailing<T>(
            Func<T> func,
            int numberOfAttempts,
            TimeSpan delayBetweenAttempts,
            Action<int> failAfterRetry)
        {
            // With numberOfAttempts = 5, the callback receives 4, 3, 2, 1, 0 as attempts fail. The
            // loop also sleeps after the last failure before throwing.
            var retryCounter = numberOfAttempts;
            Exception exception = null;

            while (retryCounter-- > 0)
            {
                try
                {
                    return func.Invoke();
                }
                catch (Exception e)
                {
                    exception = e;
                }

                try
                {
                    failAfterRetry.Invoke(retryCounter);
                }
                catch
                {
                    // logging failed, but probably not a big deal.
                    // it should propagate as normally if func below keeps failing.
                }

                _threadWrapper.Sleep(delayBetweenAttempts);
            }

            // If numberOfAttempts is zero or less, exception is still null here and throwing it
            // raises NullReferenceException.
            throw exception;
        }
    }
}
