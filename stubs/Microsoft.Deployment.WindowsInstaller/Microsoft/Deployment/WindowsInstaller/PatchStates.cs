// Stand-in for Microsoft.Deployment.WindowsInstaller.PatchStates (Windows Installer host library).
namespace Microsoft.Deployment.WindowsInstaller
{
    public enum PatchStates
    {
        All = 15
    }
}
