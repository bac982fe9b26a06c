namespace Repository.Core.Bootstrap
{
    /// <summary>
    /// Passed to bootstrappers so they can act on the stage reached.
    /// </summary>
    public enum BootstrapState
    {
        /// <summary>
        /// Pending start.
        /// </summary>
        Init,
        /// <summary>
        /// New certificates has been installed.
        /// </summary>
        CertificatesInstalled,
        /// <summary>
        /// Settings available from certificate transfer.
        /// </summary>
        SettingsAvailable
    }
}
