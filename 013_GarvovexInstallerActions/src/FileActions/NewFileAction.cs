/*
 * Patch step that adds a file: Apply copies it into RootFolder through CopyFileToDestination, and
 * Reverse deletes it with RemoveFile. The two rollbacks undo those steps in the opposite
 * direction, with RemoveFileIfPresent or a fresh copy. When a rollback fails, it logs manual
 * instructions through the LogManualRollback hooks. Apply and Reverse set Revert equal to
 * Successful, while both rollbacks always return Revert false.
 */
using Garvovex.Installer.Utility.Interfaces;
using Garvovex.Installer.Utility.Logging;

namespace Garvovex.Installer.Actions.FileActions
{
    public class NewFileAction : FileAction
    {
        public override ActionResult Apply(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Applying new file action: {RelativePath}");

            // No backup is taken here, unlike the remove and replace actions, so RollbackApply
            // undoes this step by removal alone.
            var success = fileOperationManager.CopyFileToDestination(RootFolder, RelativePath);

            Logger.AppendToLog($"New file action apply: {RelativePath} was successful: {success} ");

            return new ActionResult
            {
                Successful = success,
                Revert = success
            };
        }

        public override ActionResult Reverse(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Reversing new file action: {RelativePath}");

            var success = fileOperationManager.RemoveFile(RootFolder, RelativePath);

            Logger.AppendToLog($"New file action reverse: {RelativePath} was successful: {success} ");

            // Revert mirrors Successful; for example, RemoveFile returning false gives both flags
            // false.
            return new ActionResult
            {
                Successful = success,
                Revert = success
            };
        }

        public override ActionResult RollbackApply(IFileOperationManager fileOperationManager)
        {
            Logger.AppendToLog($"Rollback of apply {GetType()} {RelativePath}");

            // Either branch returns Revert false; only the false branch writes the manual removal
            // hint.
            if (fileOperationManager.RemoveFileIfPresent(RootFolder, RelativePath))
            {
                Logger.AppendToLog($"Rollback of apply {GetType()}  {RelativePath} was successful");
                return new ActionResult
                {
                    Revert = false,
                    Successful = true
                };
            }

            Logger.AppendToLog($"Rollback of apply {GetType()}  {RelativePath} failed at remove");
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

            // Reverse deleted the file, so rolling the reverse back copies it into RootFolder
            // again.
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

        /// <summary>
        /// No file is probed before Apply, so this dry run always succeeds and leaves LockedBy
        /// null.
        /// </summary>
        public override DryRunResult ApplyDryRun(IFileOperationManager fileOperationManager)
        {
            return new DryRunResult
            {
                Successful = true
            };
        }

        public override DryRunResult ReverseDryRun(IFileOperationManager fileOperationManager)
        {
            // TryOpen's tuple maps straight through: Item1 becomes Successful and Item2 becomes
            // LockedBy.
            var result = fileOperationManager.TryOpen(RootFolder, RelativePath);
            return new DryRunResult
            {
                Successful = result.Item1,
                LockedBy = result.Item2
            };
        }

        public override void LogManualRollbackApply()
        {
            Logger.AppendToLog($"To rollback manually: remove {RelativePath} from {RootFolder}");
        }

        public override void LogManualRollbackReverse()
        {
            Logger.AppendToLog($"To rollback manually: copy {RelativePath} from unpack folder to {RootFolder}");
        }
    }
}
