namespace Garvovex.Installer.Domain
{
    /// <summary>
    /// What an IInstaller call reports back.
    /// </summary>
    public class InstallationResult
    {
    }
}
