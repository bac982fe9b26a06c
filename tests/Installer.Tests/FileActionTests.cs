/*
 * Exercises the installer's file actions against a temporary folder: a manifest adds, replaces and
 * removes one file each in a root folder, taking new contents from an unpack folder. The tests
 * apply the manifest, undo it by Reverse or RollbackApply, and run dry runs against a locked or
 * missing file. Each test compares the root folder before and after as a text snapshot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvovex.Installer.Actions.FileActions;
using Garvovex.Installer.Domain.Entity;
using Garvovex.Installer.Utility.FileSystem;
using Xunit;

namespace Installer.Tests
{
    public class FileActionTests : IDisposable
    {
        /// <summary>
        /// Every test gets a fresh instance under xUnit, so the Guid gives each test its own folder
        /// and tests do not share files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "installer-tests-" + Guid.NewGuid().ToString("N"));
        private readonly FileOperationManager _files;
        private readonly InstallManifest _manifest;

        public FileActionTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "root"));
            Directory.CreateDirectory(Path.Combine(_dir, "unpack"));
            File.WriteAllText(Path.Combine(_dir, "root", "replace.txt"), "old");
            File.WriteAllText(Path.Combine(_dir, "root", "remove.txt"), "gone");
            File.WriteAllText(Path.Combine(_dir, "unpack", "new.txt"), "new");
            File.WriteAllText(Path.Combine(_dir, "unpack", "replace.txt"), "replaced");
            // The file manager reads new contents from the unpack folder; the backup folder is not
            // created by the test.
            _files = new FileOperationManager(Path.Combine(_dir, "unpack"), Path.Combine(_dir, "backup"));
            var root = Path.Combine(_dir, "root");
            _manifest = new InstallManifest
            {
                FileActions = new List<FileAction>
                {
                    new NewFileAction { RootFolder = root, RelativePath = "new.txt" },
                    new ReplaceFileAction { RootFolder = root, RelativePath = "replace.txt" },
                    new RemoveFileAction { RootFolder = root, RelativePath = "remove.txt" }
                }
            };
        }

        /// <summary>
        /// Deletes the whole tree, including any backups, after each test.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// The snapshot is sorted by name, so the starting folder reads
        /// "remove.txt=gone,replace.txt=old".
        /// </summary>
        private string Folder() => string.Join(",", Directory.GetFiles(Path.Combine(_dir, "root")).OrderBy(f => f).Select(f => Path.GetFileName(f) + "=" + File.ReadAllText(f)));

        [Fact]
        public void ApplyingTheManifestAddsReplacesAndRemovesFiles()
        {
            // Every Apply must succeed and report Revert as true.
            Assert.All(_manifest.FileActions.Select(a => a.Apply(_files)), r => Assert.True(r.Successful && r.Revert));
            // new.txt is added, replace.txt takes the unpacked contents, and remove.txt is gone.
            Assert.Equal("new.txt=new,replace.txt=replaced", Folder());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReverseAndRollbackOfApplyRestoreTheFolder(bool rollback)
        {
            var before = Folder();
            _manifest.FileActions.ForEach(a => a.Apply(_files));

            // Enumerable.Reverse is used because List.Reverse would reverse the manifest in place
            // and return nothing; the actions are undone in the opposite order to how they were
            // applied.
            var results = Enumerable.Reverse(_manifest.FileActions).Select(a => rollback ? a.RollbackApply(_files) : a.Reverse(_files)).ToList();

            // Reverse reports Revert as true while RollbackApply reports it as false, and both
            // leave the folder as it was before.
            Assert.All(results, r => Assert.True(r.Successful && r.Revert == !rollback));
            Assert.Equal(before, Folder());
        }

        [Fact]
        public void DryRunReportsALockedOrMissingFile()
        {
            var replace = _manifest.FileActions[1];
            // FileShare.None holds an exclusive handle, so the dry run must see the file as locked
            // and name who holds it.
            using (File.Open(Path.Combine(_dir, "root", "replace.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
            {
                var locked = replace.ApplyDryRun(_files);
                Assert.False(locked.Successful);
                Assert.NotNull(locked.LockedBy);
            }
            // Once the handle is closed, the same dry run succeeds.
            Assert.True(replace.ApplyDryRun(_files).Successful);

            var missing = new RemoveFileAction { RootFolder = Path.Combine(_dir, "root"), RelativePath = "missing.txt" };
            // Removing a file that does not exist fails at the dry run.
            Assert.False(missing.ApplyDryRun(_files).Successful);
        }
    }
}
