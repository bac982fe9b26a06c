namespace Garvovex.Installer.Utility.FileSystem
{
    /// <summary>
    /// The patch's installer file as entered in Programs and Features.
    /// </summary>
    public class InstallationFile
    {
        public string Name { get; set; }
        public string ProductVersion { get; set; }
        public string CompanyName { get; set; }

        /// <summary>
        /// Estimated size in kilobytes.
        /// </summary>
        public int Size { get; set; }
    }
}
