/*
 * Patch step that overwrites an existing file: Apply backs it up with BackupFile and then copies
 * the new version in with CopyFileToDestination, stopping at the first false. Reverse and
 * RollbackApply restore the backed-up version through RestoreFileToDestination. RollbackReverse
 * copies the new version in again. Both dry runs probe the file with TryOpen, because either
 * direction writes over it. When a rollback fails, it logs manual steps naming the backup or
 * unpack folder.
 */
using Garvovex.Installer.Utility.Interfaces;
using Garvovex.Installer.Utility.Logging;

namespace Garvovex.Installer.Actions.FileActions
{
    public class ReplaceFileAction : FileAction
    {
        public override ActionResult Apply(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Applying replace file action: {RelativePath}");

            // The backup is taken before the overwrite; if it fails, the destination has not been
            // written yet and both flags are false.
            if (!fileOperationManager.BackupFile(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Replace file action apply {RelativePath} was successful: false");
                return new ActionResult
                {
                    Successful = false,
                    Revert = false
                };
            }

            // Example: BackupFile returns true and CopyFileToDestination returns false, so Apply
            // returns Successful false and Revert false.
            if (!fileOperationManager.CopyFileToDestination(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Replace file action apply {RelativePath} was successful: false");
                return new ActionResult
                {
                    Successful = false,
                    Revert = false
                };

            } 

            Logger.AppendToLog($"Replace file action apply {RelativePath} was successful: true");
            // Revert is true only when both the backup and the copy succeeded.
            return new ActionResult
            {
                Successful = true,
                Revert = true
            };
        }

        public override ActionResult Reverse(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Reversing replace file action: {RelativePath}");

            // Restoring the backup is the whole undo; the new version gets no separate removal
            // step, and Revert follows the restore's result.
            if (!fileOperationManager.RestoreFileToDestination(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Replace file action reverse {RelativePath} failed at restore");
                return new ActionResult
                {
                    Successful = false,
                    Revert = false
                };

            }

            Logger.AppendToLog($"Replace file action reverse {RelativePath} was successful");
            return new ActionResult
            {
                Successful = true,
                Revert = true
            };
        }

        public override ActionResult RollbackApply(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Rolling back apply of {GetType()}  {RelativePath}");
            // Same restore as Reverse, but the result always has Revert false, and a failure
            // writes the manual backup-folder hint.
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
            Logger.AppendToLog($"Rolling back reverse of {GetType()} {RelativePath}");

            // Reverse brought the old version back, so rolling the reverse back copies the new one
            // over it again.
            if (fileOperationManager.CopyFileToDestination(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Rollback of reverse {GetType()}  {RelativePath} was successful");
                return new ActionResult
                {
                    Revert = false,
                    Successful = true
                };
            }

            Logger.AppendToLog($"Rollback of reverse {GetType()}  {RelativePath} failed at copy new file");
            LogManualRollbackReverse();
            return new ActionResult
            {
                Revert = false,
                Successful = false
            };
        }

        public override DryRunResult ApplyDryRun(IFileOperationManager fileOperationManager)
        {
            // Apply overwrites this file, so it must open first; TryOpen's Item1 and Item2 map to
            // Successful and LockedBy.
            var result = fileOperationManager.TryOpen(RootFolder, RelativePath);
            return new DryRunResult
            {
                Successful = result.Item1,
                LockedBy = result.Item2
            };
        }

        public override DryRunResult ReverseDryRun(IFileOperationManager fileOperationManager)
        {
            // Reverse also writes over the file, so the same open check runs before it.
            var result = fileOperationManager.TryOpen(RootFolder, RelativePath);
            return new DryRunResult
            {
                Successful = result.Item1,
                LockedBy = result.Item2
            };
        }

        public override void LogManualRollbackApply()
        {
            Logger.AppendToLog($"To rollback manually: copy {RelativePath} from backup folder to {RootFolder}");
        }

        public override void LogManualRollbackReverse()
        {
            Logger.AppendToLog($"To rollback manually: copy {RelativePath} from unpack folder to {RootFolder}");
        }
    }
}
