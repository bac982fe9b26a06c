/*
 * Declares installer helpers that match seeded default apps against files on disk and retry a
 * function a set number of times with a delay.
 */
using System.Collections.Generic;
using System.IO;
using Garvovex.Sense.IO;
using Garvovex.Sense.Common.Security;
using Repository.Core.Util;
using Repository.Core.Seeding.Support;
using System;

namespace Repository.Core.Seeding
{
    public interface IAppInstallerUtil
    {
        List<AppToInstall> CheckWhatFilesExistsOnDisk(IEnumerable<SeededDefaultApp> defaultAppsToSeed);
        /// <summary>
        /// failAfterRetry takes an int argument.
        /// </summary>
        T SynchronouslySleepAndRetryIfFailing<T>( Func<T> func, int numberOfAttempts, TimeSpan delayBetweenAttempts, Action<int> failAfterRetry);
    }
}
