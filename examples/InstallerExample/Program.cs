/*
 * Each run rewrites the seed files: the target gets app.config and obsolete.dll, while the unpack
 * folder gets the new app.config and feature.dll. The program exits with 1 when a dry run fails,
 * and otherwise with 0 only if the rollback succeeds, even when apply stopped early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvovex.Installer.Actions.FileActions;
using Garvovex.Installer.Domain.Entity;
using Garvovex.Installer.Utility.FileSystem;

// Applies a manifest of new, replace and remove file actions to <work>/target, checks it with the
// dry runs first, and rolls it back. Usage: mono InstallerExample.exe [work folder]
class Program
{
    static int Main(string[] args)
    {
        // With no argument, the work folder is placed under the system temp path.
        var work = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "InstallerExample");
        var target = Path.Combine(work, "target");
        var unpack = Path.Combine(work, "unpack");
        Directory.CreateDirectory(target);
        Directory.CreateDirectory(unpack);
        File.WriteAllText(Path.Combine(target, "app.config"), "old settings");
        File.WriteAllText(Path.Combine(target, "obsolete.dll"), "old library");
        File.WriteAllText(Path.Combine(unpack, "app.config"), "new settings");
        File.WriteAllText(Path.Combine(unpack, "feature.dll"), "new library");

        var manifest = new InstallManifest
        {
            FileActions = new List<FileAction>
            {
                new NewFileAction { RootFolder = target, RelativePath = "feature.dll" },
                new ReplaceFileAction { RootFolder = target, RelativePath = "app.config" },
                new RemoveFileAction { RootFolder = target, RelativePath = "obsolete.dll" }
            }
        };
        // The manager is given the unpack folder, which holds the new file versions, and a backup
        // folder under the work folder.
        var files = new FileOperationManager(unpack, Path.Combine(work, "backup"));

        Show("before", target);
        // Select is lazy and the loop returns on the first failing dry run, so actions after it
        // are never dry-run.
        foreach (var dryRun in manifest.FileActions.Select(a => new { a.RelativePath, Result = a.ApplyDryRun(files) }).Where(d => !d.Result.Successful))
        {
            Console.WriteLine($"dry run: {dryRun.RelativePath} can not be changed: {dryRun.Result.LockedBy}");
            return 1;
        }
        Console.WriteLine("dry run: every file can be changed");

        // TakeWhile stops at the first failed Apply and leaves that action out. ToList runs each
        // Apply exactly once, since Count and Reverse would otherwise enumerate again and reapply.
        // For example, if app.config fails, applied holds only feature.dll.
        var applied = manifest.FileActions.TakeWhile(a => a.Apply(files).Successful).ToList();
        Show(applied.Count == manifest.FileActions.Count ? "applied" : "apply failed", target);

        // Reversing undoes the latest change first, so remove is rolled back before replace and
        // replace before new.
        applied.Reverse();
        // All stops at the first failed rollback, leaving the remaining actions untouched.
        var rolledBack = applied.All(a => a.RollbackApply(files).Successful);
        Show(rolledBack ? "rolled back" : "rollback failed", target);
        return rolledBack ? 0 : 1;
    }

    static void Show(string stage, string folder)
    {
        // Sorting by full path keeps the listing order the same from stage to stage.
        Console.WriteLine(stage + ": " + string.Join(", ", Directory.GetFiles(folder).OrderBy(f => f).Select(f => Path.GetFileName(f) + " = \"" + File.ReadAllText(f) + "\"")));
    }
}
