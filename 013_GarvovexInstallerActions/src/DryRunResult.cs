/*
 * Dry-run outcome: a success flag plus the lock holder text from TryOpen.
 */
namespace Garvovex.Installer.Actions
{
    public class DryRunResult
    {
        public bool Successful { get; set; }
        public string LockedBy { get; set; }
    }
}
