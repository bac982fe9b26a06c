/*
 * Enumerates three installer operations: install, uninstall, or unpack a payload.
 */
namespace Garvovex.Installer.Domain
{
    public enum InstallOperation
    {
        Install,
        Uninstall,
        Unpack
    }
}
