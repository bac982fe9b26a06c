namespace Garvovex.Installer.Utility.Registration
{
    /// <summary>
    /// A patch as registered in Programs and Features.
    /// </summary>
    public class InstallerEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string UninstallString { get; set; }
    }
}
