/*
 * Holds the outcome of a patch validation: the operation to run, whether it may proceed, a failure
 * message, and whether an older patch must be removed first.
 */
namespace Garvovex.Installer.Domain
{
    public class InstallConfiguration
    {
        public InstallOperation InstallOperation;
        public bool IsValid { get; set; }
        public string Message { get; set; }
        public bool UninstallOldPatch { get; set; }
    }
}
