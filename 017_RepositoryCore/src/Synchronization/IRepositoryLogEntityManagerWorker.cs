/*
 * Extends ILogEntityManagerWorker; the array GetNewRolledLogFiles returns can be passed straight
 * into CopyToArchiveRepository.
 */
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Synchronization
{
    using System;
    using System.Collections.Generic;

    public interface IRepositoryLogEntityManagerWorker : ILogEntityManagerWorker
    {
        /// <summary>
        /// Params lets callers pass zero, one or many file names.
        /// </summary>
        Dictionary<string,Guid> CopyToArchiveRepository(params string[] newRolledLogFiles);
        string ConvertToFileLocation(string filePath);
        string GetFilenameForArchive(string logFileName);
        string[] GetNewRolledLogFiles(string logFilesPath);
    }
}
