// Stand-in for Microsoft.Deployment.WindowsInstaller.UserContexts (Windows Installer host library).
namespace Microsoft.Deployment.WindowsInstaller
{
    public enum UserContexts
    {
        All = 7
    }
}
