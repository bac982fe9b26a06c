/*
 * Patch step that deletes a file while keeping a backup: Apply calls BackupFile first and then
 * RemoveFile, stopping at the first false. Reverse and RollbackApply both bring the file back with
 * RestoreFileToDestination. RollbackReverse deletes it again with RemoveFileIfPresent. When a
 * rollback fails, it logs manual instructions. Only ApplyDryRun probes the file with TryOpen;
 * ReverseDryRun always succeeds.
 */
using Garvovex.Installer.Utility.Interfaces;
using Garvovex.Installer.Utility.Logging;

namespace Garvovex.Installer.Actions.FileActions
{
    public class RemoveFileAction : FileAction
    {
        public override ActionResult Apply(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Applying remove file action: {RelativePath}");

            // Backup runs before removal, so if it fails this code has not removed the file, and
            // both Successful and Revert come back false.
            if (!fileOperationManager.BackupFile(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Remove file action apply {RelativePath} was successful: false");
                return new ActionResult
                {
                    Successful = false,
                    Revert = false
                };
            }

            // Example: BackupFile returns true and RemoveFile returns false, giving Successful
            // false and Revert false even though the backup step already ran.
            if (!fileOperationManager.RemoveFile(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Remove file action apply {RelativePath} was successful: false");
                return new ActionResult
                {
                    Successful = false,
                    Revert = false
                };
            }

            Logger.AppendToLog($"Remove file action apply {RelativePath} was successful: true");
            // Revert is true only on this path, where both the backup and the removal returned
            // true.
            return new ActionResult
            {
                Successful = true,
                Revert = true
            };
        }

        public override ActionResult Reverse(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Reversing remove file action: {RelativePath}");

            // Reverse relies on the same restore as RollbackApply; Revert here simply follows the
            // restore's result.
            var success = fileOperationManager.RestoreFileToDestination(RootFolder, RelativePath);

            Logger.AppendToLog($"Remove file action reverse {RelativePath} was successful: {success}");

            return new ActionResult
            {
                Successful = success,
                Revert = success
            };
        }

        public override ActionResult RollbackApply(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Rollback of apply {GetType()} {RelativePath}");

            // Undoes Apply by restoring the removed file; on false, the manual hint names the
            // backup folder as the source.
            if (fileOperationManager.RestoreFileToDestination(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Rollback of apply {GetType()}  {RelativePath} was successful");
                return new ActionResult
                {
                    Revert = false,
                    Successful = true
                };
            }

            Logger.AppendToLog($"Rollback of apply {GetType()}  {RelativePath} failed at restore");
            LogManualRollbackApply();
            return new ActionResult
            {
                Revert = false,
                Successful = false
            };
        }

        public override ActionResult RollbackReverse(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Rollback of reverse {GetType()} {RelativePath}");

            // Reverse put the file back, so rolling the reverse back removes it again.
            if (fileOperationManager.RemoveFileIfPresent(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Rollback of reverse {GetType()}  {RelativePath} was successful");
                return new ActionResult
                {
                    Revert = false,
                    Successful = true
                };
            }

            Logger.AppendToLog($"Rollback of reverse {GetType()}  {RelativePath} failed at remove");
            LogManualRollbackReverse();
            return new ActionResult
            {
                Revert = false,
                Successful = false
            };
        }

        public override DryRunResult ApplyDryRun(IFileOperationManager fileOperationManager)
        {
            // Apply will back up and delete this file, so the dry run checks that it opens and
            // passes TryOpen's lock holder into LockedBy.
            var result = fileOperationManager.TryOpen(RootFolder, RelativePath);
            return new DryRunResult
            {
                Successful = result.Item1,
                LockedBy = result.Item2
            };

        }
        public override DryRunResult ReverseDryRun(IFileOperationManager fileOperationManager)
        {
            // No probe runs before Reverse: this dry run always succeeds with LockedBy null.
            return new DryRunResult
            {
                Successful = true
            };
        }

        public override void LogManualRollbackApply()
        {
            Logger.AppendToLog($"To rollback manually: copy {RelativePath} from backup folder to {RootFolder}");
        }

        public override void LogManualRollbackReverse()
        {
            Logger.AppendToLog($"To rollback manually: remove {RelativePath} from {RootFolder}");
        }
    }
}
