/*
 * Outcome of a patch action: a success flag and a Revert flag.
 */
namespace Garvovex.Installer.Actions
{
    public class ActionResult
    {
        public bool Successful { get; set; }
        public bool Revert { get; set; }
    }
}
