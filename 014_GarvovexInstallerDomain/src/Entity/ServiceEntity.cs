namespace Garvovex.Installer.Domain.Entity
{
    /// <summary>
    /// A service listed in the manifest as one that must be installed.
    /// </summary>
    public class ServiceEntity
    {
    }
}
