namespace Repository.Core.Installer
{
    /// <summary>
    /// This interface plays a central part in the installer and particularly the setup part of it.
    /// When e.g. the RIM changes the hostname of a node this parameter is updated.
    /// When changing the mode to persisted or when adding functionality to the installer
    /// the new values will be found in the implementations of this interface
    /// and the implementation of the interface to handle the data model.
    ///
    /// If installation of the QRS fails the data model implementation must clear
    /// all its data to allow a new installation attempt with new inputs.
    /// </summary>
    public interface IInstallerConfigurationHandler
    {
        /// <summary>
        /// Read and Write work on the whole configuration at once.
        /// </summary>
        InstallerConfiguration Read();
        void Write(InstallerConfiguration configuration);
    }
}
