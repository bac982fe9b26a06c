/*
 * Removes script-log file references that no execution result points to. Each execution collects
 * the FileReferenceID of every execution result and selects up to one batch of Log-type
 * references. The selected references must be older than a configured age, have a location
 * containing \Script\, and have an ID that does not appear among those collected. In one
 * transaction it deletes these references and queues disk deletions only for those that were
 * removed. A 10-minute timer logs a warning while the selection is being computed. The work is
 * complete when fewer than a full batch was found, or when a whole batch stayed undeleted.
 */
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Logging;

using Repository.Core.BackgroundWork;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

using System.Timers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.Maintenance.ExecutionResults;

public class FileReferenceMaintenance
    : DeleteEntitiesBackgroundWork
{
    private readonly ISecurityWorkScope _workScope;
    private readonly IFileDataLocationTranslator _fileDataLocationTranslator;
    private readonly IUserContext _userContext;
    private readonly int _batchSize;
    private readonly TimeSpan _includeEntitiesNotModifiedIn;
    private readonly IQSLog _log;
    /// <summary>
    /// Reset before each orphan calculation and read by the timer handler to report how many
    /// minutes have elapsed.
    /// </summary>
    private DateTime _startTime;

    public FileReferenceMaintenance(
        INodeConfig nodeConfiguration,
        ISecurityWorkScope workScope,
        IFileDataLocationTranslator fileDataLocationTranslator,
        IUserContext userContext,
        IQSLogManager logManager
    ) : base("Execution Result File Reference Maintenance", "Removal of orphaned file references, not referenced by any ExecutionResult", logManager)
    {
        _workScope = workScope;
        _fileDataLocationTranslator = fileDataLocationTranslator;
        _userContext = userContext;
        _batchSize = nodeConfiguration.AppConfig.ExecutionResultMaintenanceBatchSize;
        _includeEntitiesNotModifiedIn = nodeConfiguration.AppConfig.ExecutionResultMaintenanceIncludeEntitiesNotModifiedIn;
        _log = logManager.GetLogger(Facility.System, GetType());
        _startTime = DateTime.Now;
    }

    protected internal override void PerformExecution()
    {
        _workScope.WorkDisabled<IRepositoryFactoryFacade, ITransactionUtility>((repositoryFactory, transactionUtility) =>
        {
            var fileReferenceRepository = repositoryFactory.GetModelRepository<FileReference>();
            var fileReferenceIds = GetReferencedFileReferenceIds(repositoryFactory.GetModelRepository<ExecutionResult>());
            var orphanedFileReferences = CalculateOrphanedFileReferences(fileReferenceRepository, fileReferenceIds).ToList();

            if (orphanedFileReferences.Any())
            {
                List<Guid> remainingIds = [];

                transactionUtility.RunInTransaction(() =>
                {
                    // IDs returned in remainingIds are treated as not deleted. They are left out
                    // of the file-system requests below.
                    _ = TryDeleteMany(fileReferenceRepository, orphanedFileReferences, out remainingIds);

                    // The disk deletions are queued inside the same transaction callback as the
                    // row deletes. Each location is translated to its script-log path on disk.
                    transactionUtility.QueueFileSystemRequests(
                        orphanedFileReferences
                            .Where(reference => !remainingIds.Contains(reference.ID))
                            .Select(fileReference => FileSystemRequest.DeleteRequest(_fileDataLocationTranslator.GetScriptLogLocationOnDisk(fileReference.Location), FileSystemRequest.TargetTypeEnum.File, fileReference, _userContext)));
                });

                // orphanedFileReferences never holds more than one batch, so this count is reached
                // only when the batch was full and none of it was deleted. For example, with a
                // batch of 100 and 100 IDs remaining, the run stops as complete and logs an error.
                if (remainingIds.Count == _batchSize)
                {
                    _log.Error("Failed to delete a complete batch of orphan file references, the maintenance was interrupted.");
                    IsComplete = true;
                    return;
                }
            }

            // With a batch of 100, finding 100 orphans leaves the work incomplete for another
            // pass, while finding 37, or none, completes it.
            IsComplete = orphanedFileReferences.Count() < _batchSize;
        });
    }

    private IEnumerable<FileReference> GetScriptLogReferences(IModelRepository<FileReference> fileReferenceRepository)
    {
        // References whose ModifiedDate is on or before this UTC cutoff are included. Anything
        // modified more recently is skipped.
        var notModifiedSince = DateTime.UtcNow.Subtract(_includeEntitiesNotModifiedIn);
        var scriptLogs = fileReferenceRepository.GetAll(fileReference => fileReference.FileType == FileTypeEnum.Log && fileReference.ModifiedDate <= notModifiedSince);
        // Only locations that contain the literal segment \Script\, with backslashes, count as
        // script logs.
        return scriptLogs.Where(fileReference => fileReference.Location.Contains(@"\Script\"));
    }

    private IEnumerable<Guid> GetReferencedFileReferenceIds(IModelRepository<ExecutionResult> executionResultRepository)
    {
        // Guid.Empty is excluded because the join below uses it to mark a reference that has no
        // matching execution result.
        return executionResultRepository.GetAll(executionResult => executionResult.FileReferenceID != Guid.Empty)
            .Select(executionResult => executionResult.FileReferenceID);
    }

    private IEnumerable<FileReference> CalculateOrphanedFileReferences(IModelRepository<FileReference> fileReferenceRepository, IEnumerable<Guid> fileReferenceIds)
    {
        // 600000 ms is 10 minutes. The using disposes the timer when the method returns, and
        // ToList makes the query run before that happens.
        using var timer = new System.Timers.Timer(600000);
        // Hook up the Elapsed event for the timer. 
        timer.Elapsed += OnTimedExpiredEvent;

        timer.AutoReset = true;
        _startTime = DateTime.Now;
        _log.DebugFormat("Timer for calculating orphaned script file references is starting now at {0}", _startTime);
        timer.Start();
        // GroupJoin followed by DefaultIfEmpty forms a left outer join. A reference with no
        // matching ID gets Guid.Empty and is kept as an orphan. For references A and B with
        // execution IDs {A, A}, only B is kept. Take then caps the result at one batch.
        return GetScriptLogReferences(fileReferenceRepository)
                .GroupJoin(
                    fileReferenceIds,
                    (FileReference fileReference) => fileReference.ID,
                    referencedFileReferenceId => referencedFileReferenceId,
                    (FileReference fileReference, IEnumerable<Guid> joinResults) => new { fileReference, joinResults })
                .SelectMany(a => a.joinResults.DefaultIfEmpty(), (a, joinResult) => new { FileReference = a.fileReference, ExecutionResult = joinResult })
                .Where(result => result.ExecutionResult == Guid.Empty)
                .Select(result => result.FileReference)
                .Take(_batchSize)
                .ToList();
    }

    private void OnTimedExpiredEvent(object source, ElapsedEventArgs e)
    {
        // The elapsed minutes are truncated by the int cast, so 20.7 minutes is logged as 20.
        _log.WarnFormat("Elapsed event is raised for calculation of orphaned script file references after {0} minutes", (int)(e.SignalTime - _startTime).TotalMinutes);
    }
}
