/*
 * Contract for a patch step that applies and reverses itself through an IFileOperationManager.
 */
using Garvovex.Installer.Utility.Interfaces;

namespace Garvovex.Installer.Actions
{
    public interface IPatchAction
    {
        ActionResult Apply(IFileOperationManager fileOperationManager);
        ActionResult Reverse(IFileOperationManager fileOperationManager);
    }
}
