/*
 * Extends ILogEntityManagerWorker with archive helpers: finding new rolled log files under a path,
 * copying them to the archive repository with a string-to-Guid map as result, and converting paths
 * and file names.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Logging
{
    public interface IRepositoryLogEntityManagerWorker : ILogEntityManagerWorker
    {
        Dictionary<string, Guid> CopyToArchiveRepository(params string[] newRolledLogFiles);
        string ConvertToFileLocation(string filePath);
        string GetFilenameForArchive(string logFileName);
        string[] GetNewRolledLogFiles(string logFilesPath);
    }
}
